namespace Velnelin.Core {
  /// <summary>
  /// Represents a message attachment collection.
  /// </summary>
  public sealed class MessageAttachmentCollectionWrapper : BaseToDerivedCollectionWrapper<object, IMessageAttachment>, IMessageAttachmentCollection {
    /// <summary>
    /// Typed IMessageAttachment view over the property values passed in.
    /// </summary>
    public MessageAttachmentCollectionWrapper(PropertyValues values)
      : base(values) {
    }
  }
}
