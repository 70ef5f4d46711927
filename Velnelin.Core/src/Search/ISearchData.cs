using System.Collections.Generic;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// The data of a search: for each condition of its template that takes part in the search, the
	/// values and options the condition is matched with.
	/// </summary>
	public interface ISearchData : IDictionary<ISearchCondition, ISearchConditionData>
	{
	}
}
