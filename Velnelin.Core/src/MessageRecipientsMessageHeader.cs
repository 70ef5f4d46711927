using System.Collections.Generic;

namespace Velnelin.Core
{
	/// <summary>
	/// Header text and recipient collections are converted both ways through MessageParser, so the
	/// two overrides must stay symmetric.
	/// </summary>
	public abstract class MessageRecipientsMessageHeader : MessageHeader, IMessageRecipientsMessageHeader
	{
		/// <summary>
		/// constructs header.
		/// </summary>
		/// <param name="headerName"></param>
		/// <param name="propertyName"></param>
		protected MessageRecipientsMessageHeader(string headerName,
			string propertyName)
			: base(headerName, propertyName)
		{
		}

		/// <summary>
		/// constructs header.
		/// </summary>
		/// <param name="headerName"></param>
		/// <param name="propertyName"></param>
		/// <param name="value"></param>
		protected MessageRecipientsMessageHeader(string headerName, 
			string propertyName, 
			string value) : base(headerName, propertyName, value) { }

		#region IMessageRecipientsMessageHeader Members

		/// <summary>
		/// gets the recipients.
		/// </summary>
		public IMessageRecipientCollection Recipients
		{
			// Reading Recipients is not side-effect free: on an empty header it adds a collection
			// to Values, so later reads and edits share that same instance.
			get
			{
				// we need to ensure that at least 
				// one empty collection exists.
				if (this.Values.Empty) this.Values.Add(new MessageRecipientCollection());
				// The "as" cast yields null if slot 0 holds some other IMessageRecipientCollection
				// type rather than MessageRecipientCollection.
				return this.Values[0] as MessageRecipientCollection;
			}
		}

		#endregion

		/// <summary>
		/// Converts a string to the value.
		/// </summary>
		/// <param name="headerValue"></param>
		/// <returns></returns>
		protected override object ObjectToHeaderValue(object headerValue)
		{
			// parses the recipients.
			IMessageRecipient[] recipients = MessageParser.RecipientsFromString((string)headerValue);
			
			//	creates the object.
			IMessageRecipientCollection retValue = new MessageRecipientCollection();
			// An unparsable or empty header string still produces a collection, just with whatever
			// recipients the parser returned.
			retValue.AddRange(recipients);
			return retValue;
		}

		/// <summary>
		/// Converts the object in the set to the string value.
		/// </summary>
		/// <param name="headerValue"></param>
		/// <returns></returns>
		protected override string HeaderValueToString(object headerValue)
		{
			// creates the strings out of the collection.
			return MessageParser.StringFromRecipients((IMessageRecipientCollection)headerValue);
		}
	}
}
