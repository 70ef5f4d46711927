namespace Velnelin.Core
{
    /// <summary>
    /// The attachments of one message.
    /// </summary>
    public interface IMessageAttachmentCollection : ITypedCollection<IMessageAttachment>
    {
    }
}
