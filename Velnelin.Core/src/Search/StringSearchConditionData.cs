/*
 * Typed view for search conditions on a String field, storing the text in Value1. Both
 * constructors reject a condition whose field is not a String field and start the text empty.
 */
using System;

namespace Velnelin.Core.Search
{
	public sealed class StringSearchConditionData : SearchConditionDataBase
	{
		public StringSearchConditionData(ISearchCondition condition)
			: base(condition)
		{
			commonInit();
		}
		public StringSearchConditionData(ISearchCondition condition, ISearchOptions options)
			: base(condition, options)
		{
			commonInit();
		}


		public string String
		{
			// An unset slot reads as an empty string.
			get { return (Value1 == null) ? string.Empty : (string)Value1; }
			set { Value1 = value; }
		}


		void commonInit()
		{
			if (Condition.Field.Type != SearchFieldType.String)
				throw new InvalidOperationException();
			String = string.Empty;
		}
	}
}
