namespace Velnelin.Core {
  /// <summary>
  /// Represents the items of a topic event: a typed view over the event's content collection.
  /// </summary>
  public class TopicEventItemCollection : BaseToDerivedCollectionWrapper<IContent, ITopicEventItem>, ITopicEventItemCollection {
    /// <summary>
    /// Initializes a new instance of the TopicEventItemCollection class.
    /// </summary>
    /// <param name="source">The outer content collection.</param>
    public TopicEventItemCollection(IContentCollection source)
      : base(source) {
    }
  }
}
