namespace Velnelin.Core {
  /// <summary>
  /// Represents a message header collection.
  /// </summary>
  public sealed class MessageHeaderCollectionWrapper : BaseToDerivedCollectionWrapper<object, IMessageHeader>, IMessageHeaderCollection {
    /// <summary>
    /// Typed IMessageHeader view over the property values passed in.
    /// </summary>
    public MessageHeaderCollectionWrapper(PropertyValues values)
      : base(values) {
    }
  }
}
