/*
 * Converts between a comma-separated recipient string and IMessageRecipient objects. Each entry is
 * either a bare address or a display name followed by an address in angle brackets.
 */
using System.Collections.Generic;
using System.Text;

namespace Velnelin.Core {
    /// <summary>
    /// Utility class that provides methods related to parsing message components such as recipients.
    /// </summary>
    public sealed class MessageParser {
        public static IMessageRecipient[] RecipientsFromString(string recipients) {
            recipients = recipients.Trim();

            string[] recipientNames = Utility.SplitQuotedString(recipients, '"', ',', true, true);
            // Empty or whitespace-only input splits into one empty piece, which is reported as no
            // recipients instead of as one blank address.
            if (recipientNames.Length == 1 && recipientNames[0].Length == 0) {
                return new IMessageRecipient[0];
            }

            List<IMessageRecipient> result = new List<IMessageRecipient>();
            foreach (string name in recipientNames) {
                MessageRecipient recipient = null;
                int pos = name.IndexOf('<');
                if (pos == -1) {
                    recipient = new MessageRecipient(name.Trim());
                } else {
                    // When no closing '>' is found, everything after '<' is used as the address.
                    int endpos = name.IndexOf('>', pos);
                    if (endpos == -1) {
                        recipient = new MessageRecipient(name.Substring(pos + 1));
                    } else {
                        recipient = new MessageRecipient(name.Substring(pos + 1, endpos - pos - 1));
                    }

                    recipient.Name = name.Substring(0, pos).Trim();
                }

                result.Add(recipient);
            }

            return result.ToArray();

        }

        /// <summary>
        /// Writes each recipient as "Name &lt;address&gt;", or as just the address when the name is
        /// empty, separated by commas. Every recipient's Name must be non-null, and an empty
        /// sequence gives an empty string.
        /// </summary>
        public static string StringFromRecipients(IEnumerable<IMessageRecipient> recipients) {
            StringBuilder str = new StringBuilder();
            string primaryName = null;
            foreach (IMessageRecipient r in recipients) {
                primaryName = r.Name;
                if (primaryName.Length > 0) {
                    str.AppendFormat("{0} <{1}>", primaryName, r.EmailAddress);
                } else {
                    str.Append(r.EmailAddress);
                }

                str.Append(',');
            }

            // Drops the comma appended after the final recipient; the length check avoids
            // shrinking an empty builder.
            if (str.Length > 0) {
                str.Length -= 1; // remove last comma
            }

            return str.ToString();
        }
    }
}
