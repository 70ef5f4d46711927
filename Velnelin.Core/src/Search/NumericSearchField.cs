namespace Velnelin.Core.Search
{
  /// <summary>
  /// Implementation of <see cref="ISearchField"/> representing a numeric value.
  /// </summary>
  public class NumericSearchField : SearchFieldBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name"></param>
    public NumericSearchField(string name)
      : base(name, SearchFieldType.Number) {
    }
  }
}
