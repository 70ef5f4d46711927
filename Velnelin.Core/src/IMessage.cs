namespace Velnelin.Core
{
    using System;

    /// <summary>
    /// Represents a message from the mail system.
    /// </summary>
    public interface IMessage : IPropertyContainer, IContent
    {             
        /// <summary>
        /// The date when the message was sent.
        /// </summary>
        DateTime DateSent { get; set; }

        /// <summary>
        /// The date when this message was received.
        /// </summary>
        DateTime DateReceived { get; set; }

        /// <summary>
        /// The date when this message was first saved to the database.
        /// </summary>
        DateTime DateFirstSaved { get; }

        /// <summary>
        /// The sender of the message.
        /// </summary>
        IMessageRecipient From { get; set; }
        
        /// <summary>
        /// The sender of the message.
        /// </summary>
        IMessageRecipient Sender { get; set; }

        /// <summary>
        /// A collection of email recipients.
        /// </summary>
        IMessageRecipientCollection To { get; }

        /// <summary>
        /// A collection of carbon copy email recipients.
        /// </summary>
        IMessageRecipientCollection Cc { get; }

        /// <summary>
        /// A collection of blind carbon copied email recipients.
        /// </summary>
        IMessageRecipientCollection Bcc { get; }

        /// <summary>
        /// The message's subject.
        /// </summary>
        string Subject { get; set; }

        /// <summary>
        /// A collection of <see cref="IMessageContent"/> that make the body of the message.
        /// </summary>
        IMessageContentCollection Contents { get; }

        /// <summary>
        /// The flags for this message.
        /// </summary>
        MessageFlags MessageFlags { get; set; }

        /// <summary>
        /// The dirty flags represent a facility that the data provider can use to hint the actions which must be
        /// undertaken when saving.
        /// </summary>
        MessageDirtyFlags DirtyFlags { get; set; }

        /// <summary>
        /// Contains the GUID of the account used to send/receive the message.
        /// </summary>
        Guid AccountId { get; set; }

        /// <summary>
        /// A unique item identifier that is used to identify a message that is resposted to the server over several accounts.
        /// </summary>
        string UIDL { get; set; }

        /// <summary>
        /// The correleation id of the message.
        /// </summary>
        string CorrelationId { get; set; }

        /// <summary>
        /// The correlation id of the original message that this message replies.
        /// </summary>
        string InResponseTo { get; set; }

        /// <summary>
        /// The message id.
        /// </summary>
        string MessageId { get; set; }

        /// <summary>
        /// Colour label held as an int.
        /// </summary>
        int Color { get; set; }

        /// <summary>
        /// Folders the message belongs to; one message can sit in several.
        /// </summary>
        IMessageOwnerCollection OwnerFolders { get; }

        /// <summary>
        /// A collection of <see cref="IMessageHeader"/>s used to provide SMTP/RFC822 headers support.
        /// </summary>
        IMessageHeaderCollection Headers { get; }

        /// <summary>
        /// A collection of <see cref="IMessageAttachment"/> representing the MIME attachments contained
        /// in this message.
        /// </summary>
        IMessageAttachmentCollection Attachments { get; }

        /// <summary>
        /// An arbitrary object.
        /// </summary>
        object Tag { get; set; }
    }
}
