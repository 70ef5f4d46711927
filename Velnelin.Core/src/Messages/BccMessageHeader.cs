/*
 * Recipient header named Bcc; the optional constructor argument supplies its initial value.
 */
namespace Velnelin.Core.Messages
{
    public sealed class BccMessageHeader : MessageRecipientsMessageHeader
    {
        public BccMessageHeader()
            :
            base("Bcc", "Bcc")
        {
        }

        public BccMessageHeader(string value)
            :
            base("Bcc", "Bcc", value)
        {
        }
    }
}
