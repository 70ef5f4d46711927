/*
 * The callback type for property conditions, which gets the condition, message, one property,
 * context and typed state and returns a bool.
 */
namespace Velnelin.Core {
	public delegate bool MessagePropertyConditionDelegate<TState>(MessagePropertyConditionBase<TState> sender, IMessage message, IProperty messageProperty, IRuleDrivenContentProcessorContext context, TState callbackState);
}
