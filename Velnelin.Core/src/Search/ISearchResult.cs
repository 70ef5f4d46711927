namespace Velnelin.Core.Search
{
	/// <summary>
	/// Collection of search results
	/// </summary>
	/// <remarks>
	/// Result is character of search, not folder.
	/// </remarks>
	public interface ISearchResult
	{
		/// <summary>Search that generated this result</summary>
		ISearch Search { get; }

		/// <summary>Items that matched to search requirements</summary>
		object FoundItems { get; }

		/// <summary>Folder that will be used for storing search results</summary>
		IFolder SearchFolder { get; }
	}
}
