/*
 * Search-condition data for a colour field, storing the colour in Value1. The constructors reject
 * any condition whose field is not of Color type and start the colour at 0.
 */
using System;


namespace Velnelin.Core.Search
{
	public sealed class ColorSearchConditionData : SearchConditionDataBase
	{
		public ColorSearchConditionData(ISearchCondition condition) : base(condition)
		{
			commonInit();
		}


		public ColorSearchConditionData(ISearchCondition condition, ISearchOptions options) : base(condition, options)
		{
			commonInit();
		}


		public int Color
		{
			get
			{
				// An unset Value1 reads as 0 instead of failing the unboxing cast.
				if(Value1 != null)
				{
					return (int) Value1;
				}
				return 0;
			}
			set { Value1 = value;}
		}


		private void commonInit()
		{
			if(Condition.Field.Type != SearchFieldType.Color)
			{
				throw new InvalidOperationException();
			}
			Color = 0;
		}
	}
}
