namespace Velnelin.Core {
  /// <summary>
  /// Typed IMessageContent view over property values, with lookup by content type.
  /// </summary>
  public sealed class MessageContentCollectionWrapper : BaseToDerivedCollectionWrapper<object, IMessageContent>, IMessageContentCollection {
    public MessageContentCollectionWrapper(PropertyValues values)
      : base(values) {
    }

    /// <summary>
    /// Returns the first part whose content type equals the given one, ignoring case, or null.
    /// </summary>
    public IMessageContent GetContentByType(string contentType) {
      Utility.EnsureNotNull(contentType, "contentType");
      foreach (IMessageContent content in this) {
        if (string.Compare(content.ContentType, contentType, System.StringComparison.OrdinalIgnoreCase) == 0)
          return content;
      }
      return null;
    }
  }
}
