namespace Velnelin.Core
{
  /// <summary>
  /// Message body parts property; each value is an IMessageContent.
  /// </summary>
  public sealed class MessageContentsProperty : Property, IMessageContentsProperty
  {
    public MessageContentsProperty()
      : base("message.contents")
    {
    }

    /// <summary>
    /// Created on first access and cached; it wraps this property's own Values.
    /// </summary>
    public IMessageContentCollection Contents
    {
      get
      {
        if (wrapper_ == null)
          wrapper_ = new MessageContentCollectionWrapper(this.Values as PropertyValues);
        return wrapper_;
      }
    }

    private MessageContentCollectionWrapper wrapper_;
  }
}
