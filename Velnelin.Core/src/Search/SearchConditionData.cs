/*
 * Typed wrappers over the two generic values of a search condition. The numeric form reads Value1
 * and Value2 as two ints. The relative date form reads them as a unit kind and a unit count. Each
 * constructor rejects a condition whose field type does not match, then sets its defaults.
 */
using System;

namespace Velnelin.Core.Search
{

	#region Numeric

	/// <summary>
	/// Provides an implementation of numeric <see cref="ISearchConditionData"/>.
	/// </summary>
	public sealed class NumericSearchConditionData : SearchConditionDataBase 
	{
		#region Constructors

		/// <summary>
		/// Constructs a numeric <see cref="ISearchConditionData"/> with the supplied <see cref="ISearchCondition"/>.
		/// </summary>
		public NumericSearchConditionData(ISearchCondition condition) : base(condition)
		{
			// finish the initialization
			commonInit();
		}

		/// <summary>
		/// Constructs a numeric <see cref="ISearchConditionData"/> with the supplied <see cref="ISearchCondition"/> and <see cref="ISearchOptions"/>.
		/// </summary>
		public NumericSearchConditionData(ISearchCondition condition, ISearchOptions options) : base(condition, options)
		{
			// finish the initialization
			commonInit();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the first.
		/// </summary>
		public int Number1
		{
			// An unset Value1 reads as 0, so a cleared value and a stored zero look the same.
			get { return (Value1 != null ? (int) Value1 : 0); }
			set { Value1 = value; }
		}

		/// <summary>
		/// Gets or sets the second.
		/// </summary>
		public int Number2
		{
			get { return (Value2 != null ? (int) Value2 : 0); }
			set { Value2 = value; }
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// The common init routine.
		/// </summary>
		private void commonInit() 
		{
			// This runs after the base constructor has stored the condition; a field that is not
			// numeric throws before any defaults are set.
			if (Condition.Field.Type != SearchFieldType.Number)
				throw new InvalidOperationException();

			// Both values are stored as boxed 0, so they read back as 0 without relying on the
			// null fallback.
			Number1 = Number2 = 0;
		}

		#endregion
	}
		
	#endregion

	#region RelativeDateRange

	/// <summary>
	/// Provides an implementation of relative date range <see cref="ISearchConditionData"/>.
	/// </summary>
	public sealed class RelativeDateRangeSearchConditionData : SearchConditionDataBase
	{
		#region Constructors

		/// <summary>
		/// Constructs a relative date range <see cref="ISearchConditionData"/> with the supplied <see cref="ISearchCondition"/>.
		/// </summary>
		public RelativeDateRangeSearchConditionData(ISearchCondition condition) : base(condition) 
		{
			// complete the initialization
			commonInit();
		}

		/// <summary>
		/// Constructs a relative date range <see cref="ISearchConditionData"/> with the supplied <see cref="ISearchCondition"/> and <see cref="ISearchOptions"/>.
		/// </summary>
		public RelativeDateRangeSearchConditionData(ISearchCondition condition, ISearchOptions options) : base(condition, options) 
		{
			// complete the initialization
			commonInit();
		}

		#endregion

		#region Properties
	
		/// <summary>
		/// Gets or sets the unit kind.
		/// </summary>
		public DateRangeUnitKind UnitKind
		{
			// An unset Value1 reads as Days, the same unit commonInit sets as the default.
			get { return (Value1 != null ? (DateRangeUnitKind) Value1 : DateRangeUnitKind.Days); }
			set { Value1 = value; }
		}

		/// <summary>
		/// Gets or sets the units.
		/// </summary>
		public int Units
		{
			get { return (Value2 != null ? (int) Value2 : 0); }
			set { Value2 = value; }
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// The common init routine.
		/// </summary>
		private void commonInit() 
		{
			if (Condition.Field.Type != SearchFieldType.RelativeDateRange)
				throw new InvalidOperationException();

			// New relative date conditions default to a range of 7 Days.
			UnitKind = DateRangeUnitKind.Days;
			Units = 7;
		}

		#endregion
	}

	#endregion
}
