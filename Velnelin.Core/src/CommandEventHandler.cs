namespace Velnelin.Core {
	/// <summary>
	/// Generic type that represents an event handler suitable for inclusion in the ICommand interface.
	/// </summary>
	/// <param name="sender">Event source</param>
	/// <param name="state">A state that can be attached to the execution of the event.</param>
	/// <param name="context">An command execution context.</param>
	public delegate object CommandEventHandler<T>(object sender, T state, ICommandContext context);
}
