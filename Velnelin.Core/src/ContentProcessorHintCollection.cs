namespace Velnelin.Core
{
  /// <summary>
  /// Represents a collection of content hints.
  /// </summary>
  public sealed class ContentProcessorHintCollection
    : TypedCollection<IContentProcessorHint>, IContentProcessorHintCollection
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public ContentProcessorHintCollection()
    {
    }
  }
}
