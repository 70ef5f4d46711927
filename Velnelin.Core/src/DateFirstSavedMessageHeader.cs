using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents the date a message was first saved to a store, described by <see cref="DateTimeMessageHeader"/>.
	/// </summary>
	/// <remarks>The property name stored by this class is <see cref="MessageProperties.DateFirstSaved"/>. The header
	/// name is <see cref="MessageHeaders.DateFirstSaved"/>.</remarks>
	public sealed class DateFirstSavedMessageHeader : DateTimeMessageHeader
	{
		/// <summary>
		/// Constructor, sets header value to current date and time.
		/// </summary>
		public DateFirstSavedMessageHeader()
			: this( DateTime.Now )
		{
		}

		public DateFirstSavedMessageHeader( DateTime value )
			: base( MessageHeaders.DateFirstSaved, MessageProperties.DateFirstSaved, value )
		{
		}
	}
}
