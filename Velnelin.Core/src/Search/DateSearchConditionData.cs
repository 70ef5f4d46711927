/*
 * Typed view for search conditions on a DateTime field, storing two dates in the base class's
 * untyped Value1 and Value2 slots. Both constructors check that the condition's field is a
 * DateTime field, then set both dates to DateTime.MinValue.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Core.Search
{
	/// <summary>This type represents a SearchConditionData type that specializes in DateTime range values.</summary>
	public sealed class DateSearchConditionData : SearchConditionDataBase
	{
		/// <summary>Initializes a new instance of the <see cref="DateSearchConditionData"/> class.</summary>
		/// <param name="condition">The <see cref="ISearchCondition"/> with which this instance shall be associated.</param>
		/// <exception cref="System.InvalidOperationException"><paramref name="condition"/> is not prepared for DateTime values.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="condition"/> is <see langword="null"/>.</exception>
		public DateSearchConditionData(ISearchCondition condition)
			: base (condition)
		{
			commonInit();
		}
		/// <summary>Initializes a new instance of the <see cref="DateSearchConditionData"/> class.</summary>
		/// <param name="condition">The <see cref="ISearchCondition"/> with which this instance shall be associated.</param>
		/// <param name="options">Options that describe how <paramref name="condition"/> is to be matched.</param>
		/// <exception cref="System.InvalidOperationException"><paramref name="condition"/> is not prepared for DateTime values.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="condition"/> is <see langword="null"/>, or <paramref name="options"/> is <see langword="null"/>.</exception>
		public DateSearchConditionData(ISearchCondition condition, ISearchOptions options)
			: base(condition, options)
		{
			commonInit();
		}


		/// <summary>Gets or sets the first DateTime value for the condition.</summary>
		public DateTime Date1
		{
			// An unset slot reads as DateTime.MinValue, and a slot holding anything other than a
			// boxed DateTime makes the cast throw InvalidCastException.
			get { return (Value1 == null) ? DateTime.MinValue : (DateTime)Value1; }
			set { Value1 = value; }
		}
		/// <summary>Gets or sets the second DateTime value for the condition.</summary>
		public DateTime Date2
		{
			get { return (Value2 == null) ? DateTime.MinValue : (DateTime)Value2; }
			set { Value2 = value; }
		}


		void commonInit()
		{
			// Any other field type ends construction with InvalidOperationException, so a date
			// view only ever wraps a date field.
			if (Condition.Field.Type != SearchFieldType.DateTime)
				throw new InvalidOperationException();
			// Assigns Date2 first and then Date1 from the result, boxing MinValue into both slots;
			// these writes already mark the new item dirty.
			Date1 = Date2 = DateTime.MinValue;
        }
	}
}
