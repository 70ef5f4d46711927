/*
 * The callback type for message conditions, which gets the condition, message, context and typed
 * state and returns a bool.
 */
namespace Velnelin.Core {
	public delegate bool MessageConditionDelegate<TState>(MessageConditionBase<TState> sender, IMessage message, IRuleDrivenContentProcessorContext context, TState callbackState);
}
