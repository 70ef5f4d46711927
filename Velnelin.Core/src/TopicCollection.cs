/*
 * Gives a topic-typed view over a content collection and also lets that view act as a content
 * item: its type is always the topics type, it has no flags, and its Content is the collection
 * itself.
 */
namespace Velnelin.Core
{
  /// <summary>
  /// A collection of topics.
  /// </summary>
  /// <remarks>
  /// This class provides a typed view over a <see cref="IContentCollection"/>
  /// object bycontaining only topic interfaces.
  /// </remarks>
  public class TopicCollection : BaseToDerivedCollectionWrapper<IContent, ITopic>, ITopicCollection
  {
    public TopicCollection(IContentCollection source) : base(source)
    {
    }

    #region IContent Members

    public IContentType ContentType {
      get {
        return VelnelinContentTypes.Topics;
      }
    }

    public ContentFlags ContentFlags {
      get {
        return ContentFlags.None;
      }
    }

    public object Content {
      get {
        return this;
      }
    }

    #endregion

    #region ITopicCollection Members

    public bool Exists(string topicName) {
      Utility.EnsureNotNull(topicName, "topicName");

      // The search is a linear scan with ordinal, case-sensitive string equality. It returns true
      // at the first topic whose Name equals topicName, and false when the collection is empty.
      foreach (ITopic topic in Utility.Enumerate<ITopic>(this))
        if (topic.Name == topicName)
          return true;
      return false;
    }

    #endregion
  }
}
