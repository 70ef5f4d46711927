using System.Collections.Generic;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Implements <see cref="ISearchData"/> as a dictionary keyed by the search condition.
	/// </summary>
	public sealed class SearchData : Dictionary<ISearchCondition, ISearchConditionData>, ISearchData
	{
		public SearchData()
		{
		}
	}
}
