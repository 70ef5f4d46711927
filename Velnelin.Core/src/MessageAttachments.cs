namespace Velnelin.Core
{
   /// <summary>
   /// IMessageAttachments implementation
   /// </summary>
   public sealed class MessageAttachments : IMessageAttachments
   {
      /// <summary>
      /// Constructs an empty attachment list
      /// </summary>
      public MessageAttachments(IMessage message)
      {
         // Each container belongs to exactly one message and starts with an empty attachment list
         // backed by its own new property store.
         Utility.EnsureNotNull(message, "message");

         message_ = message;
         atts_ = new MessageAttachmentCollectionWrapper(new PropertyValues());
      }

      #region IMessageAttachments Members

      /// <summary>
      /// Gets the attachment container's owning message
      /// </summary>
      public IMessage Message
      {
         get
         {
            return message_;
         }
      }

      /// <summary>
      /// Gets a collection of attachments
      /// </summary>
      public IMessageAttachmentCollection Attachments
      {
         get
         {
            return atts_;
         }
      }

      #endregion

      private IMessage message_;
      private MessageAttachmentCollectionWrapper atts_;
   }
}
