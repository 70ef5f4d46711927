using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a 'Received' (the date when the message was received by an intermediary) date message header,
	/// which is described by <see cref="DateTimeMessageHeader"/>.
	/// </summary>
	/// <remarks>The property name stored by this class is <see cref="MessageProperties.DateReceived"/>. The header
	/// name is 'X-DateSent'.</remarks>
	public sealed class DateReceivedMessageHeader : DateTimeMessageHeader
	{
		/// <summary>
		/// Constructor, sets header value to current date and time.
		/// </summary>
		public DateReceivedMessageHeader()
			: this( DateTime.Now )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="value">Date representing this date time header</param>
		public DateReceivedMessageHeader( DateTime value )
			: base( "X-DateSent", MessageProperties.DateReceived, value )
		{
		}
	}
}
