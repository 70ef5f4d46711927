using System;
using System.Security.Permissions;
using Velnelin.Core.Messages;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents an email message. Emails are one of the two most fundamental building blocks (other being <see cref="IFolder"/>)
	/// of any email application. A message is shared to avoid duplication. To create an empty message, invoke the 
	/// default constructor, new Message(). A message contains all well known <see cref="IProperty"/> as
	/// specified by <see cref="MessageProperties"/>. To gain access to properties, use the <see cref="Access(string)"/> method,
	/// passing in the well known property name. A header property is special type of property of <see cref="MessageHeader"/>,
	/// which has a header name and value.
	/// </summary>
	public sealed class Message : PropertyContainer, IMessage
	{
		/// <summary>
		/// Entity Identifier
		/// </summary>
		public static readonly Guid RegistrationId = new Guid( "{5925558A-A5A7-497f-9D68-E7BA29D93DA0}" );

		private string ownerFolderId_;
		private object tag_;

		/// <summary>
		/// Constructor
		/// </summary>
		public Message()
			: base( DataItemKind.Message )
		{
		}

		/// <summary>
		/// Sets an initial owner folder id for the message. This is set when the Message is loaded from the
		/// data store, and the owner id's are available. The folder is added to the owner collection the
		/// first time <see cref="OwnerFolders"/> is accessed.
		/// </summary>
		public string OwnerFolderId
		{
			set { this.ownerFolderId_ = value; }
		}

		/// <summary>
		/// Gets the content type of a message, which is <see cref="VelnelinContentTypes.Message"/>.
		/// </summary>
        public IContentType ContentType
		{
			get { return VelnelinContentTypes.Message; }
		}

		/// <summary>
		/// Gets whether the current content is shareable. This automatically applies also to
		/// all its properties.
		/// </summary>
        public ContentFlags ContentFlags
		{
			get { return ContentFlags.Shareable; }
		}

		/// <summary>
		/// Gets the content for a message
		/// </summary>
        public object Content
		{
			get { return this; }
		}

		/// <summary>
		/// Gets or sets an identifier to the account associated with this message.
		/// The account id property is represented by 
		/// <see cref="MessageAccountIdProperty"/>, which is
		/// lazily created when it is first accessed.
		/// </summary>
		public Guid AccountId
		{
			get
			{
				// The indexer creates the property on first read, so reading a property that was
				// never set still yields its default instead of null.
				return ((MessageAccountIdProperty)this["message.account.id"]).AccountId;
			}
			set
			{
				MessageAccountIdProperty accountIdProp = this.Access( "message.account.id" ) as MessageAccountIdProperty;
				accountIdProp.AccountId = value;
			}
		}

		/// <summary>
		/// This accesses the protocol specific id header. For POP3 this contains the
		/// unique identifier (UIDL) of the message.
		/// </summary>
		public string UIDL
		{
			get { return ((MessageProtocolSpecificIdProperty)this["message.protocol.id"]).ProtocolSpecificId; }
			set
			{
				MessageProtocolSpecificIdProperty propId = this.Access( "message.protocol.id" ) as MessageProtocolSpecificIdProperty;
				propId.ProtocolSpecificId = value;
			}
		}

		/// <summary>
		/// Gets or sets the Message Id header contained in the message. The property is lazily
		/// created when it is first accessed.
		/// </summary>
		public string MessageId
		{
			get { return ( this["message.id"] as MessageStringProperty ).Value; }
			set
			{
				MessageStringProperty msgIdProp = this.Access( "message.id" ) as MessageStringProperty;
				msgIdProp.Value = value;
				// Changing the id affects threading, so the threading dirty bit is raised, which
				// also marks the item Dirty.
				this.DirtyFlags |= MessageDirtyFlags.Threading;
			}
		}

		/// <summary>
		/// Gets or sets the color for the message as an ARGB value. This is set to Color.White by default.
		/// </summary>
		public int Color
		{
			get { return ( this["message.color"] as MessageColorProperty ).Value; }
			set
			{
				MessageColorProperty colorProp = this.Access( "message.color" ) as MessageColorProperty;
				// Only a real change raises the Color dirty bit; assigning the current value
				// leaves dirty state untouched.
				if( colorProp.Value != value )
				{
					colorProp.Value = value;
					this.DirtyFlags |= MessageDirtyFlags.Color;
				}
			}
		}

		/// <summary>
		/// Gets or sets the correlation id of the message, stored in a <see cref="MessageCorrelationIdProperty"/>.
		/// </summary>
		public string CorrelationId
		{
			get { return ( this["message.correlation.id"] as MessageCorrelationIdProperty ).CorrelationId; }
			set
			{
				MessageCorrelationIdProperty corrId = this.Access( "message.correlation.id" ) as MessageCorrelationIdProperty;
				corrId.CorrelationId = value;
			}
		}

		/// <summary>
		/// Gets the original rfc822 Message Id, which this message is in response to.
		/// </summary>
		public string InResponseTo
		{
			get { return ( this["message.inresponseto.id"] as MessageStringProperty ).Value; }
			set
			{
				MessageStringProperty responseTo = this.Access( "message.inresponseto.id" ) as MessageStringProperty;
				responseTo.Value = value;
				this.DirtyFlags |= MessageDirtyFlags.Threading;
			}
		}

		/// <summary>
		/// Gets whether the message is a response or not, whether <see cref="InResponseTo"/> is not null or empty.
		/// </summary>
		public bool HasInResponseTo
		{
			get
			{
				// A null or empty value both count as not being a response.
				string inRespTo = this.InResponseTo;
				return !String.IsNullOrEmpty( inRespTo );
			}
		}

		/// <summary>
		/// Gets if the message has a sent date.
		/// </summary>
		public bool HasDateSent
		{
			// Checks presence without creating; reading DateSent on a message that lacks it would
			// create a header set to the current time.
			get { return this.PropertyExists( MessageProperties.DateSent ); }
		}

	    /// <summary>
	    /// Gets the <see cref="DateTime"/> associated with the message date, the date the message was sent according to the sender.
	    /// If the message has a <see cref="MessageProperties.DateSent"/> property, the date is retrieved from it,
	    /// otherwise the property is created and a <see cref="DateTime.Now"/> is assigned as the value
	    /// for the mail.
	    /// </summary>
	    public DateTime DateSent
		{
			get { return ( this[MessageProperties.DateSent] as DateTimeMessageHeader ).Date; }
			set
			{
				DateTimeMessageHeader dtheader = this.Access( MessageProperties.DateSent ) as DateTimeMessageHeader;
				dtheader.Date = value;
			}
		}

		/// <summary>
		/// Gets if the message has a received date.
		/// </summary>
		public bool HasDateReceived
		{
			get { return this.PropertyExists( MessageProperties.DateReceived ); }
		}

        /// <summary>
        /// Gets the <see cref="DateTime"/> associated with the message receive date, the date that message was received
        /// from the server according to the server. If the message has a <see cref="MessageProperties.DateReceived"/> property, the date is retrieved from it,
        /// otherwise the property is created and a <see cref="DateTime.Now"/> is assigned as the value
        /// for the mail.
        /// </summary>
        public DateTime DateReceived
		{
			get { return ( this[MessageProperties.DateReceived] as DateTimeMessageHeader ).Date; }
			set
			{
				DateTimeMessageHeader dtheader = this.Access( MessageProperties.DateReceived ) as DateTimeMessageHeader;
				dtheader.Date = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="DateTime"/> value indicating when this message was first saved to a persistant data store. For example,
		/// a message may be downloaded at one point in time, but the first save may actually take place at a different time. This
		/// records the date at which the message was first persisted to any data store. The date is stored in <see cref="MessageProperties.DateFirstSaved"/>.
		/// </summary>
		public DateTime DateFirstSaved
		{
			get { return ( this[MessageProperties.DateFirstSaved] as DateTimeMessageHeader ).Date; }
			set
			{
				DateTimeMessageHeader dateReceived = this.Access( MessageProperties.DateFirstSaved ) as DateTimeMessageHeader;
				dateReceived.Date = value;
			}
		}

		/// <summary>
		/// Gets whether the message has a From header or not.
		/// </summary>
		public bool HasFrom
		{
			// The property is checked first so that asking does not create an empty From header;
			// the later From reads then run only when it already exists.
			get { return this.PropertyExists( MessageProperties.From ) && this.From != null && this.From.EmailAddress.Length > 0; }
		}

	    /// <summary>
	    /// Gets the <see cref="IMessageRecipient"/> associated with the message's From header. If this message does
	    /// not have a From header, one is created and is the assigned a null value.
	    /// </summary>
	    public IMessageRecipient From
		{
			get { return ( this[MessageProperties.From] as FromMessageHeader ).From; }
			set
			{
				FromMessageHeader fromHeader = this.Access( MessageProperties.From ) as FromMessageHeader;
				fromHeader.From = value;
			}
		}

		/// <summary>
		/// Gets the underlying <see cref="FromMessageHeader"/>
		/// </summary>
		public FromMessageHeader FromHeader
		{
			get { return this[MessageProperties.From] as FromMessageHeader; }
		}

		/// <summary>
		/// Gets whether the message has a Sender header or not.
		/// </summary>
		public bool HasSender
		{
			get { return this.PropertyExists( MessageProperties.Sender ) && this.Sender != null && this.Sender.EmailAddress.Length > 0; }
		}

        /// <summary>
        /// Gets the <see cref="IMessageRecipient"/> associated with the message's Sender header. If this message does
        /// not have a Sender header, one is created and is the assigned a null value.
        /// </summary>
        public IMessageRecipient Sender
		{
			get { return ( this[MessageProperties.Sender] as SenderMessageHeader ).Sender; }
			set
			{
				SenderMessageHeader senderHeader = this.Access( MessageProperties.Sender ) as SenderMessageHeader;
				senderHeader.Sender = value;
			}
		}

		/// <summary>
		/// Gets the underlying <see cref="SenderMessageHeader"/>
		/// </summary>
		public SenderMessageHeader SenderHeader
		{
			get { return this[MessageProperties.Sender] as SenderMessageHeader; }
		}

		/// <summary>
		/// Gets whether the message has a <see cref="IMessageRecipient"/> 'To' list.
		/// </summary>
		public bool HasTo
		{
			// Checking PropertyExists first avoids creating an empty To list just to find it
			// empty.
			get { return this.PropertyExists( MessageProperties.To ) && !this.To.Empty; }
		}

	    /// <summary>
	    /// Gets the 'To' <see cref="IMessageRecipientCollection"/> associated with the message.
	    /// </summary>
	    public IMessageRecipientCollection To
		{
			get
			{
				MessageRecipientsMessageHeader hdr = this.Access( MessageProperties.To ) as MessageRecipientsMessageHeader;
				return hdr.Recipients;
			}
		}

		public MessageRecipientsMessageHeader ToHeader
		{
			get { return this.Access( MessageProperties.To ) as MessageRecipientsMessageHeader; }
		}

		/// <summary>
		/// Gets whether the message has a <see cref="IMessageRecipient"/> 'Cc' list.
		/// </summary>
		public bool HasCc
		{
			get { return this.PropertyExists( MessageProperties.Cc ) && !this.Cc.Empty; }
		}

	    /// <summary>
	    /// Gets the 'Cc' <see cref="IMessageRecipientCollection"/> associated with the message.
	    /// </summary>
	    public IMessageRecipientCollection Cc
		{
			get
			{
				MessageRecipientsMessageHeader hdr = this.Access( MessageProperties.Cc ) as MessageRecipientsMessageHeader;
				return hdr.Recipients;
			}
		}

		public MessageRecipientsMessageHeader CcHeader
		{
			get { return this.Access( MessageProperties.Cc ) as MessageRecipientsMessageHeader; }
		}

		/// <summary>
		/// Gets whether the message has a <see cref="IMessageRecipient"/> 'Bcc' list.
		/// </summary>
		public bool HasBcc
		{
			get { return this.PropertyExists( MessageProperties.Bcc ) && !this.Bcc.Empty; }
		}

	    /// <summary>
	    /// Gets the 'Bcc' <see cref="IMessageRecipientCollection"/> associated with the message.
	    /// </summary>
	    public IMessageRecipientCollection Bcc
		{
			get
			{
				MessageRecipientsMessageHeader hdr = this.Access( MessageProperties.Bcc ) as MessageRecipientsMessageHeader;
				return hdr.Recipients;
			}
		}

		public MessageRecipientsMessageHeader BccHeader
		{
			get { return this.Access( MessageProperties.Bcc ) as MessageRecipientsMessageHeader; }
		}

		/// <summary>
		/// Gets whether the message has a Subject header.
		/// </summary>
		public bool HasSubject
		{
			get { return this.PropertyExists( MessageProperties.Subject ) && this.Subject != null; }
		}

	    /// <summary>
	    /// Gets the subject for the message. If the message has a Subject header, its value is returned. If it does not,
	    /// a Subject header is created, one is created and is the assigned a null value.
	    /// </summary>
	    public string Subject
		{
			get { return ( this[MessageProperties.Subject] as MessageHeader ).HeaderValue; }
			set
			{
				MessageHeader subjHeader = this.Access( MessageProperties.Subject ) as MessageHeader;
				subjHeader.HeaderValue = value;
			}
		}

		/// <summary>
		/// Gets whether the message has a <see cref="IMessageContentCollection"/> item in its <see cref="IPropertyCollection"/>.
		/// </summary>
		public bool HasContents
		{
			get { return this.PropertyExists( MessageProperties.Contents ) && !this.Contents.Empty; }
		}

	    /// <summary>
	    /// Gets an <see cref="IMessageContentCollection"/> for the message. This is the primary content carrier, the
	    /// other being: <see cref="IMessageAttachmentCollection"/>. The message content is contained in a <see cref="IPropertyCollection"/>
	    /// under <see cref="MessageProperties.Contents"/>.
	    /// </summary>
	    public IMessageContentCollection Contents
		{
			get
			{
				IMessageContentsProperty messageContentsProperty = this[MessageProperties.Contents] as IMessageContentsProperty;
				return messageContentsProperty.Contents;
			}
		}

		/// <summary>
		/// Gets or sets <see cref="MessageFlags"/> associated with the given message.
		/// </summary>
		public MessageFlags MessageFlags
		{
			get
			{
				IMessageFlagsProperty flagsProperty = this[MessageProperties.Flags] as IMessageFlagsProperty;
				return flagsProperty.MessageFlags;
			}
			set
			{
				MessageFlagsProperty flagsProperty = this.Access( MessageProperties.Flags ) as MessageFlagsProperty;
				flagsProperty.MessageFlags = value;
				// Setting any value containing Read raises ReadFlag as well; MessageFlags is
				// raised on every assignment, even an unchanged one.
				if( ( value & MessageFlags.Read ) != 0 )
					this.DirtyFlags |= MessageDirtyFlags.ReadFlag;
				this.DirtyFlags |= MessageDirtyFlags.MessageFlags;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="MessageDirtyFlags"/> value for the message. When saving messages, usually one wishes
		/// to simply update a given message instead of saving/deleting all parts/properties of the message.
		/// A quick view at this value is all that is needed to determine what needs to be updated.
		/// Setting a value other than none marks the item as dirty, otherwise the dirty flag is cleared.
		/// </summary>
		public MessageDirtyFlags DirtyFlags
		{
			get
			{
				IMessageDirtyFlagsProperty flagsProperty = this[MessageProperties.DirtyFlags] as IMessageDirtyFlagsProperty;
				return flagsProperty.DirtyFlags;
			}
			set
			{
				MessageDirtyFlagsProperty flagsProperty = this.Access( MessageProperties.DirtyFlags ) as MessageDirtyFlagsProperty;
				flagsProperty.DirtyFlags = value;

                // Keeps the item-level Dirty bit in step: any non-None value sets it, None clears
                // it, and other DataItemFlags bits are kept.
                this.Flags = value != MessageDirtyFlags.None ? this.Flags | DataItemFlags.Dirty : this.Flags & ~DataItemFlags.Dirty;
			}
		}

		/// <summary>
		/// Gets whether the message has a generic message headers item in its <see cref="IPropertyCollection"/>.
		/// </summary>
		public bool HasHeaders
		{
			get { return this.PropertyExists( MessageProperties.Headers ) && !this.Headers.Empty; }
		}

	    /// <summary>
	    /// Gets an <see cref="IMessageHeaderCollection"/> for the message. The headers are
	    /// store in <see cref="MessageProperties.Headers"/>. On a non-initialized message, the <see cref="IMessageHeaderCollection"/>
	    /// will be empty. Headers are <see cref="MessageHeader"/>'s, which are a kind of <see cref="Property"/>'s.  
	    /// </summary>
	    public IMessageHeaderCollection Headers
		{
			get
			{
				MessageHeadersProperty property = this[MessageProperties.Headers] as MessageHeadersProperty;
				IMessageHeaderCollection col = property.Headers;
				return col;
			}
		}

		/// <summary>
		/// Gets whether the message has attachments or not
		/// </summary>
		public bool HasAttachments
		{
			get { return this.PropertyExists( MessageProperties.Attachments ) && !this.Attachments.Empty; }
		}

	    /// <summary>
	    /// Gets an <see cref="IMessageAttachmentCollection"/> for the message. This is the secondary content carrier,
	    /// the other being: <see cref="IMessageContentCollection"/>. The message attachments is contained in a <see cref="IPropertyCollection"/>
	    /// under <see cref="MessageProperties.Attachments"/>.
	    /// </summary>
	    public IMessageAttachmentCollection Attachments
		{
			get
			{
				MessageAttachmentsProperty property = this[MessageProperties.Attachments] as MessageAttachmentsProperty;
				return property.Attachments;
			}
		}

		/// <summary>
		/// Gets an <see cref="IMessageOwnerCollection"/> for the message. The owners are
		/// store in <see cref="MessageProperties.Owners"/>. If an initial owner folder id was set,
		/// that folder is added to the collection.
		/// </summary>
		public IMessageOwnerCollection OwnerFolders
		{
			get
			{
				MessageOwnersProperty prop = this[MessageProperties.Owners] as MessageOwnersProperty;
				IMessageOwnerCollection col = prop.Owners;

				// The pending id is consumed on the first read whether or not the folder is found,
				// so a missing folder is not looked up again.
				if( this.ownerFolderId_ != null )
				{
					IFolder owner = FolderManager.Instance.GetFolder( Utility.StringToId( this.ownerFolderId_ ) );
					this.ownerFolderId_ = null;
					// A folder already in the collection is not added twice.
					if( owner != null && !col.Contains( owner ) )
						col.Add( owner );
				}

				return col;
			}
		}

		/// <summary>
		/// Gets or sets a tag reference (say for grid entry).
		/// </summary>
		public object Tag
		{
			get { return this.tag_; }
			set { this.tag_ = value; }
		}

		/// <summary>
		/// Creates a property for each well known property name. For example <see cref="Message.DateSent"/> does not actually store the date in a private
		/// member, but actually uses the <see cref="MessageProperties.DateSent"/> property to store the actual
		/// date. For full details, see <see cref="PropertyContainer.CreateProperty"/>
		/// </summary>
		/// <param name="propertyName">Well known property name.</param>
		/// <returns>Returns a <see cref="IProperty"/>, or null if the name is not a well known property name.</returns>
		protected override IProperty CreateProperty( string propertyName )
		{
			// These case labels must match the MessageProperties constants exactly; a name that
			// misses every case yields null, which Access does not cache.
			switch( propertyName )
			{
				case "Sent":
					return new DateSentMessageHeader();
				case "Received":
					return new DateReceivedMessageHeader();
				case "FirstSaved":
					return new DateFirstSavedMessageHeader();
				case "From":
					return new FromMessageHeader();
				case "Sender":
					return new SenderMessageHeader();
				case "To":
					return new ToMessageHeader();
				case "Cc":
					return new CcMessageHeader();
				case "Bcc":
					return new BccMessageHeader();
				case "Subject":
					return new MessageHeader( "Subject", "Subject" );
				case "message.contents":
					return new MessageContentsProperty();
				case "message.flags":
					return new MessageFlagsProperty();
				case "message.dirty.flags":
					return new MessageDirtyFlagsProperty();
				case "message.headers":
					return new MessageHeadersProperty();
				case "message.attachments":
					return new MessageAttachmentsProperty();
				case "message.owners":
					return new MessageOwnersProperty();
				case "message.account.id":
					return new MessageAccountIdProperty();
				case "message.protocol.id":
					return new MessageProtocolSpecificIdProperty();
				case "message.correlation.id":
					return new MessageCorrelationIdProperty();
				case "message.inresponseto.id":
					return new MessageInResponseToProperty();
				case "message.id":
					return new MessageIdProperty();
				case "message.color":
					// New messages start white, stored as an ARGB integer.
					return new MessageColorProperty( System.Drawing.Color.White.ToArgb() );
				default:
					return null;
			}
		}
	}
}
