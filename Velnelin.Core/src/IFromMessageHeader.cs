/*
 * Message header whose value is a single sender recipient.
 */
namespace Velnelin.Core
{
    public interface IFromMessageHeader : IMessageHeader
    {
        IMessageRecipient From { get; set; }
    }
}
