/*
 * Message header whose value is a collection of recipients.
 */
namespace Velnelin.Core
{
    public interface IMessageRecipientsMessageHeader : IMessageHeader
    {
        IMessageRecipientCollection Recipients { get; }
    }
}
