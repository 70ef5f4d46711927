/*
 * Models a From header holding one sender as its first value, converting between header text and a
 * recipient object through MessageParser.
 */
namespace Velnelin.Core {
	using System.Collections.Generic;

	public sealed class FromMessageHeader : MessageHeader, IFromMessageHeader {
		public FromMessageHeader()
			: base("From", "From") {
		}

		public FromMessageHeader(IMessageRecipient recipient)
			: base("From", "From") {
			this.From = recipient;
		}

		public FromMessageHeader(string recipient)
			: base("From", "From", recipient) {
		}

		#region IFromMessageHeader members

		/// <summary>
		/// Reads null when no value exists; setting rejects null and replaces the first value, or
		/// adds it when the list is empty.
		/// </summary>
		public IMessageRecipient From {
			get {
				if (this.Values.Count == 0)
					return null;
				return Values[0] as IMessageRecipient;
			}
			set {
				IMessageRecipient recipient = Utility.NotNull(value, "recipient");
				if (Values.Empty)
					Values.Add(recipient);
				else
					((IList<object>) Values)[0] = recipient;
			}
		}

		#endregion

		#region MessageHeader methods

		/// <summary>
		/// Parses the text as a recipient list and keeps only the first; text with no recipients
		/// yields null.
		/// </summary>
		protected override object ObjectToHeaderValue(object headerValue) {
			IMessageRecipient[] r = MessageParser.RecipientsFromString((string) headerValue);
			if (r.Length == 0)
				return null;
			return r[0];
		}

		protected override string HeaderValueToString(object headerValue) {
			return MessageParser.StringFromRecipients(new IMessageRecipient[] { (IMessageRecipient) headerValue });
		}

		#endregion
	}
}
