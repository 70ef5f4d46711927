/*
 * A named search field whose type is always RelativeDateRange.
 */
namespace Velnelin.Core.Search
{
	public class RelativeDateRangeSearchField : SearchFieldBase
	{
		public RelativeDateRangeSearchField(string name)
			: base(name, SearchFieldType.RelativeDateRange)
		{}
	}
}
