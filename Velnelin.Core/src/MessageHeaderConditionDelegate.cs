/*
 * The callback type for header conditions, which gets the condition, message, one header, context
 * and typed state and returns a bool.
 */
namespace Velnelin.Core {
	public delegate bool MessageHeaderConditionDelegate<TState>(MessageHeaderConditionBase<TState> sender, IMessage message, IMessageHeader messageHeader, IRuleDrivenContentProcessorContext context, TState callbackState);
}
