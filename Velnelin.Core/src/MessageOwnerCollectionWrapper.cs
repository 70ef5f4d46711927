namespace Velnelin.Core {
  /// <summary>
  /// Represents the collection of folders that own a message.
  /// </summary>
  public sealed class MessageOwnerCollectionWrapper : BaseToDerivedCollectionWrapper<object, IFolder>, IMessageOwnerCollection {
    /// <summary>
    /// Typed IFolder view over the property values passed in.
    /// </summary>
    public MessageOwnerCollectionWrapper(PropertyValues values)
      : base(values) {
    }
  }
}
