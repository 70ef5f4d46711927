/*
 * Sender and recipient statistics of a folder: how many messages since a date came from each
 * sender and went to each recipient.
 */
using System;
using System.Collections.Generic;
using Velnelin.Core;

namespace MAPILib
{
    public unsafe partial class CFolder
    {
        /// <summary>
        /// Counts, over the messages of the folder sent or received on or after fromDate, the
        /// messages from each sender (into from) and to each To/Cc/Bcc recipient (into to). The
        /// iterator is called once per message of the folder; false stops the count.
        /// </summary>
        public void GetMessageRecipients(IterateMessageRecipientsDelegate iterator, object cookie, DateTime fromDate,
            Dictionary<MessageRecipient, int> from, Dictionary<MessageRecipient, int> to)
        {
            IterateMessages(delegate(IMessage message, CFolder folder, object c)
            {
                DateTime date = message.DateReceived != DateTime.MinValue ? message.DateReceived : message.DateSent;
                if (date < fromDate)
                {
                    return iterator == null || iterator(cookie);
                }
                if (message.From != null)
                {
                    Count(from, message.From);
                }
                foreach (IMessageRecipient recipient in message.To)
                {
                    Count(to, recipient);
                }
                foreach (IMessageRecipient recipient in message.Cc)
                {
                    Count(to, recipient);
                }
                foreach (IMessageRecipient recipient in message.Bcc)
                {
                    Count(to, recipient);
                }
                return iterator == null || iterator(cookie);
            }, cookie);
        }

        private static void Count(Dictionary<MessageRecipient, int> counts, IMessageRecipient recipient)
        {
            MessageRecipient key = recipient as MessageRecipient ?? new MessageRecipient(recipient.EmailAddress, recipient.Name);
            int n;
            counts.TryGetValue(key, out n);
            counts[key] = n + 1;
        }
    }
}
