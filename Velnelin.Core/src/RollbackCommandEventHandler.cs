/*
 * The callback type for rolling back a command, which gets typed state, the command context and an
 * execution state.
 */
namespace Velnelin.Core {
	public delegate void RollbackCommandEventHandler<T>(object sender, T state, ICommandContext context, object executionState);
}
