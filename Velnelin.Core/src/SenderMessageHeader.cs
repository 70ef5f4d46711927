/*
 * Represents the Sender header, which holds at most one recipient as its first value. The Sender
 * property reads and writes that first value. The two overrides convert between the header text
 * and a recipient object through MessageParser.
 */
namespace Velnelin.Core
{
    public sealed class SenderMessageHeader : MessageHeader, ISenderMessageHeader
    {
        public SenderMessageHeader()
            : base("Sender", "Sender")
        {
        }

        public SenderMessageHeader(IMessageRecipient recipient)
            : base("Sender", "Sender")
        {
            Sender = recipient;
        }

        public SenderMessageHeader(string recipient)
            : base("Sender", "Sender", recipient)
        {
        }

        /// <summary>
        /// Reads null when there are no values or when the first value is not a recipient. Writing
        /// null clears all values. Writing a recipient adds it when there are no values and
        /// replaces the first value otherwise.
        /// </summary>
        public IMessageRecipient Sender
        {
            get
            {
                if (Values.Count == 0)
                {
                    return null;
                }
                return Values[0] as IMessageRecipient;
            }
            set
            {
                if (value == null)
                {
                    if (!Values.Empty)
                    {
                        Values.Clear();
                    }
                }
                else
                {
                    IMessageRecipient r = Utility.NotNull<IMessageRecipient>(value, "recipient");
                    if (Values.Empty)
                    {
                        Values.Add(r);
                    }
                    else
                    {
                        ((System.Collections.Generic.IList<object>)Values)[0] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the text as a recipient list and keeps only the first recipient.
        /// </summary>
        protected override object ObjectToHeaderValue(object headerValue)
        {
            IMessageRecipient[] recipients = MessageParser.RecipientsFromString((string)headerValue);
            return recipients[0];
        }

        protected override string HeaderValueToString(object headerValue)
        {
            return MessageParser.StringFromRecipients(new IMessageRecipient[] { (IMessageRecipient)headerValue });
        }
    }
}
