/*
 * Property exposing a message's attachment collection.
 */
namespace Velnelin.Core
{
    public interface IMessageAttachmentsProperty : IProperty
    {
        IMessageAttachmentCollection Attachments { get; }
    }
}
