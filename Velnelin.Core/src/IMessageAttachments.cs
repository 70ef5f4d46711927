/*
 * Pairs a message with its attachment collection.
 */
namespace Velnelin.Core
{
    public interface IMessageAttachments
    {
        IMessage Message { get; }

        IMessageAttachmentCollection Attachments { get; }
    }
}
