/*
 * Base for rule conditions that test a message's attachments. It binds the base property condition
 * to message.attachments and adapts the general property callback into one that receives the
 * attachment collection itself. Subclasses call SetCallback with their test and state, after which
 * evaluation flows through ForwardCallback to that test.
 */
using System;

namespace Velnelin.Core
{
	public abstract class MessageAttachmentConditionBase<TState> :
		MessagePropertyConditionBase<TState>
	{
		private MessageAttachmentConditionDelegate<TState> callback_;

		protected MessageAttachmentConditionBase(Guid id, string name)
			: this(id, name, null)
		{}

		protected MessageAttachmentConditionBase(Guid id, string name, string description)
			: base(id, name, "message.attachments", description)
		{}

		/// <summary>
		/// Stores the attachment test and registers ForwardCallback with the base, so the base's
		/// property-callback mechanism drives it.
		/// </summary>
		protected void SetCallback(MessageAttachmentConditionDelegate<TState> callback, TState callbackState)
		{
			Utility.EnsureNotNull(callback, "callback");
			callback_ = callback;
			this.SetCallback(new MessagePropertyConditionDelegate<TState>(ForwardCallback), callbackState);
		}

		private bool ForwardCallback(MessagePropertyConditionBase<TState> sender, IMessage message,
			IProperty messageProperty, IRuleDrivenContentProcessorContext context, TState callbackState)
		{
			Utility.EnsureNotNull(this.callback_, "callback");
			// A missing property, or one that is not an attachments property, reaches the callback
			// as a null collection, so callbacks must handle null.
			IMessageAttachmentsProperty attachmentsProperty = messageProperty as IMessageAttachmentsProperty;
			IMessageAttachmentCollection attachments = (attachmentsProperty == null ? null : attachmentsProperty.Attachments);
			return callback_(this, message, attachments, context, CallbackState);
		}
	}
}
