namespace Velnelin.Core
{
  /// <summary>
  /// Message attachments property; each value is an IMessageAttachment.
  /// </summary>
  public sealed class MessageAttachmentsProperty : Property, IMessageAttachmentsProperty
  {
    public MessageAttachmentsProperty()
      : base("message.attachments")
    {
    }

    /// <summary>
    /// Created on first access and cached; it wraps this property's own Values.
    /// </summary>
    public IMessageAttachmentCollection Attachments
    {
      get
      {
        if (wrapper_ == null)
          wrapper_ = new MessageAttachmentCollectionWrapper(this.Values as PropertyValues);
        return wrapper_;
      }
    }

    private MessageAttachmentCollectionWrapper wrapper_;
  }
}
