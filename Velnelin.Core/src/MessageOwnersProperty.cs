namespace Velnelin.Core
{
  /// <summary>
  /// Folders owning a message; each value is an IFolder.
  /// </summary>
  public sealed class MessageOwnersProperty : Property, IMessageOwnersProperty
  {
    public MessageOwnersProperty()
      : base("message.owners")
    {
    }

    /// <summary>
    /// Created on first access and cached; it wraps this property's own Values.
    /// </summary>
    public IMessageOwnerCollection Owners
    {
      get
      {
        if (wrapper_ == null)
          wrapper_ = new MessageOwnerCollectionWrapper(this.Values as PropertyValues);
        return wrapper_;
      }
    }

    private MessageOwnerCollectionWrapper wrapper_;
  }
}
