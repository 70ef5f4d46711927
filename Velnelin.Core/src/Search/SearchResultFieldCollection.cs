namespace Velnelin.Core.Search
{
  /// <summary>
  /// Represents a collection of search result fields.
  /// </summary>
  public sealed class SearchResultFieldCollection
    : TypedCollection<ISearchResultField>, ISearchResultFieldCollection
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SearchResultFieldCollection()
    {
    }
  }
}
