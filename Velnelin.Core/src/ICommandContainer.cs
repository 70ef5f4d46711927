namespace Velnelin.Core {
	/// <summary>
	/// Represents an object which is a command itself and can contain other commands.
	/// </summary>
	public interface ICommandContainer : ICommand {
		/// <summary>
		/// Returns a collection of commands.
		/// </summary>
		ICommandCollection Commands { get; }
	}
}
