using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Globalization;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents well known <see cref="IProperty"/>'s contained within an <see cref="IMessage"/>. 
	/// This class cannot be inherited or instantiated.
	/// Standard well known properties are <see cref="DateSent"/>,
	/// <see cref="DateReceived"/>, <see cref="From"/>, <see cref="To"/>, <see cref="Cc"/>, <see cref="Bcc"/> and 
	/// <see cref="Subject"/>. Also see <see cref="Message.Access(string)"/> for more information on
	/// on how to access a message property. When a user wishes to use their customized properties, they must derive from
	/// <see cref="Property"/> for each of their custom properties.
	/// </summary>
	public sealed class MessageProperties
	{
		/// <summary>
		/// Standard property name: Sent
		/// </summary>
		public const string DateSent = "Sent";
		/// <summary>
		/// Standard property name: Received
		/// </summary>
		public const string DateReceived = "Received";
		/// <summary>
		/// Standard property name: FirstSaved
		/// </summary>
		public const string DateFirstSaved = "FirstSaved";
		/// <summary>
		/// Standard property name: From
		/// </summary>
		public const string From = "From";
		/// <summary>
		/// Standard property name: Sender
		/// </summary>
		public const string Sender = "Sender";
		/// <summary>
		/// Standard property name: To
		/// </summary>
		public const string To = "To";
		/// <summary>
		/// Standard property name: Cc
		/// </summary>
		public const string Cc = "Cc";
		/// <summary>
		/// Standard property name: Bcc
		/// </summary>
		public const string Bcc = "Bcc";
		/// <summary>
		/// Standard property name: Subject
		/// </summary>
		public const string Subject = "Subject";

		/// <summary>
		/// Standard property name: Contents (<see cref="MessageContentsProperty"/>).
		/// </summary>
		public const string Contents = "message.contents";
		/// <summary>
		/// Standard property name: Flags (<see cref="MessageFlags"/>).
		/// </summary>
		public const string Flags = "message.flags";
		/// <summary>
		/// Standard property name: DirtyFlags (<see cref="MessageDirtyFlags"/>).
		/// </summary>
		public const string DirtyFlags = "message.dirty.flags";
		/// <summary>
		/// Standard property name: Headers (<see cref="MessageHeadersProperty"/>).
		/// </summary>
		public const string Headers = "message.headers";
		/// <summary>
		/// Standard property name: Attachments (<see cref="MessageAttachmentsProperty"/>)
		/// </summary>
		public const string Attachments = "message.attachments";
		/// <summary>
		/// Standard property name: Owners (<see cref="IMessageOwnersProperty"/>).
		/// </summary>
		public const string Owners = "message.owners";
		/// <summary>
		/// Standard property name: Account Id (<see cref="MessageAccountIdProperty"/>)
		/// </summary>
		public const string AccountId = "message.account.id";
		/// <summary>
		/// Standard property name: Protocol Specific Id (<see cref="MessageProtocolSpecificIdProperty"/>). POP3 retrieval uses this to indicate UIDL's.
		/// </summary>
		public const string ProtocolSpecificId = "message.protocol.id";
		/// <summary>
		/// Standard property name: Correlation Id (<see cref="MessageCorrelationIdProperty"/>).
		/// </summary>
		public const string CorrelationId = "message.correlation.id";
		/// <summary>
		/// Standard property name: In Response To (<see cref="MessageInResponseToProperty"/>)
		/// </summary>
		public const string InResponseTo = "message.inresponseto.id";
		/// <summary>
		/// Standard property name: Message Id (<see cref="MessageIdProperty"/>).
		/// </summary>
		public const string MessageId = "message.id";
		/// <summary>
		/// Standard property name: Color (<see cref="MessageColorProperty"/>).
		/// </summary>
		public const string Color = "message.color";

		/// <summary>
		/// Private so the class only carries constants and static helpers.
		/// </summary>
		private MessageProperties()
		{
		}

		/// <summary>
		/// Checks whether a given property name points to a well known property or not.
		/// </summary>
		/// <param name="propertyName">Property name to check</param>
		/// <returns>Returns true if the given property name is a well known property name, false if not.</returns>
		public static bool IsWellKnown( string propertyName )
		{
			// A null name throws here rather than being reported as not well known.
			Utility.EnsureNotNull( propertyName, "propertyName" );
			// Comparisons are case-sensitive and culture-invariant, so "subject" is not well known
			// while "Subject" is. The names checked here must stay in step with the constants
			// above and with the cases in Message.CreateProperty.
			if( String.Compare( DateSent, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( DateReceived, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( DateFirstSaved, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( From, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Sender, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( To, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Cc, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Bcc, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Subject, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Contents, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Flags, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( DirtyFlags, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Headers, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Attachments, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Owners, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( AccountId, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( ProtocolSpecificId, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( CorrelationId, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( InResponseTo, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( MessageId, propertyName, false, invariant_ ) == 0 )
				return true;
			if( String.Compare( Color, propertyName, false, invariant_ ) == 0 )
				return true;
			return false;
		}
		/// <summary>
		/// Contains <see cref="CultureInfo.InvariantCulture"/>.
		/// </summary>
		private static CultureInfo invariant_ = CultureInfo.InvariantCulture;
	}
}
