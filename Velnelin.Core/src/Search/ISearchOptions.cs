/*
 * Holds the match type and option flags that a search condition's data uses.
 */
namespace Velnelin.Core.Search
{
	public interface ISearchOptions
	{
		MatchType Type { get; set; }

		MatchOptions Options { get; set; }
	}
}
