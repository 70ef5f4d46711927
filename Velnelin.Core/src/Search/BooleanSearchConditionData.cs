/*
 * Typed view for search conditions on a Boolean field, storing the value in Value1. Both
 * constructors reject a condition whose field is not a Boolean field and start the value false.
 */
using System;

namespace Velnelin.Core.Search
{
	public sealed class BooleanSearchConditionData : SearchConditionDataBase
	{
		public BooleanSearchConditionData(ISearchCondition condition)
			: base(condition)
		{
			commonInit();
		}
		public BooleanSearchConditionData(ISearchCondition condition, ISearchOptions options)
			: base(condition, options)
		{
			commonInit();
		}


		public bool Boolean
		{
			// An unset slot reads as false.
			get { return (Value1 == null) ? false : (bool)Value1; }
			set { Value1 = value; }
		}


		void commonInit()
		{
			if (Condition.Field.Type != SearchFieldType.Boolean)
				throw new InvalidOperationException();
			Boolean = false;
		}
	}
}
