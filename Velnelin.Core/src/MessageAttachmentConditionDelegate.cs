/*
 * The callback type for attachment conditions, which gets the condition, message, attachments,
 * context and typed state and returns a bool.
 */
namespace Velnelin.Core {
	public delegate bool MessageAttachmentConditionDelegate<TState>(MessageAttachmentConditionBase<TState> sender, IMessage message, IMessageAttachmentCollection attachments, IRuleDrivenContentProcessorContext context, TState callbackState);
}
