namespace Velnelin.Core.Search
{
	/// <summary>
	/// Field that describes search result value
	/// </summary>
	public interface ISearchResultField
	{
		/// <summary>Name of column formatted for user display</summary>
		string Name { get; }

		/// <summary>Column description</summary>
		string Description { get; }

		/// <summary>Search condition type</summary>
		ISearchField Field { get; }
	}
}
