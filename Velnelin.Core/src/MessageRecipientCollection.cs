/*
 * Collects message recipients and joins them into a single display string.
 */
using System.Text;


namespace Velnelin.Core
{
	public sealed class MessageRecipientCollection : TypedCollection<IMessageRecipient>, IMessageRecipientCollection
	{
		public MessageRecipientCollection()
		{
		}


		public string ToString(char separator, bool verbose)
		{
			StringBuilder result = new StringBuilder();
			foreach(IMessageRecipient recipient in this)
			{
				if(result.Length != 0)
				{
					result.Append(separator);
				}
				// A recipient with a name becomes "Name [EmailAddress]" only in verbose mode;
				// otherwise, or when the name is empty, only the address is written. The separator
				// is placed only between entries.
				if(!verbose || recipient.Name.Length == 0)
				{
					result.Append(recipient.EmailAddress);
				}
				else
				{
					result.Append(string.Format("{0} [{1}]", recipient.Name, recipient.EmailAddress));
				}
			}
			return result.ToString();
		}
	} // End class
} // End namespace
