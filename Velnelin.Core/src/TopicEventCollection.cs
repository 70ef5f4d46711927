namespace Velnelin.Core {
  /// <summary>
  /// Represents a collection of topic events.
  /// </summary>
  public class TopicEventCollection : BaseToDerivedCollectionWrapper<IContent, ITopicEvent>, ITopicEventCollection{
    /// <summary>
    /// Reference kept so callers can reach the untyped content collection behind the typed
    /// ITopicEvent view.
    /// </summary>
    private IContentCollection source_;

    /// <summary>
    /// Initializes a new instance of the TopicEventCollection class.
    /// </summary>
    /// <param name="source">The outer content collection.</param>
    public TopicEventCollection(IContentCollection source)
      : base(source) {
      source_ = source;
    }

    /// <summary>
    /// Initializes a new instance of the TopicEventCollection class.
    /// </summary>
    public TopicEventCollection()
      : this(new ContentCollection()) {
    }

    /// <summary>
    /// Gets the outer content collection.
    /// </summary>
    /// <value>
    /// The outer content collection.
    /// </value>
    public IContentCollection SourceCollection {
      get { return source_; }
    }
  }
}
