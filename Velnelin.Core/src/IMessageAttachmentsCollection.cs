namespace Velnelin.Core
{
    /// <summary>
    /// Attachments of several messages, each set tied to its message.
    /// </summary>
    public interface IMessageAttachmentsCollection : ITypedCollection<IMessageAttachments>
    {
    }
}
