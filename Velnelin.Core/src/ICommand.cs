using System.Windows.Forms;

namespace Velnelin.Core {
	/// <summary>
	/// Encapsulates a command object. Commands are simple mechanism that can be used to create pluggable and
	/// scriptable components.
	/// </summary>
	public interface ICommand : ICommandInfo {
		/// <summary>
		/// Starts the execution of the command represented by an instance.
		/// </summary>
		/// <param name="context">Context that is used to provide any semantics for a command.</param>
		/// <returns>An execution state that is passed to the Rollback method.</returns>
		object Execute( ICommandContext context );
		
		/// <summary>
		/// Starts the process of aborting the execution of a command. This method is only valid if a command defines
		/// the Rollback flag.
		/// </summary>
		/// <param name="context">Context that is used to provide any semantics for a command.</param>
		/// <param name="executionState">Execution state.</param>
		void Rollback( ICommandContext context, object executionState );

		/// <summary>
		/// Starts the drag-over operation of a drag-drop event.
		/// </summary>
		/// <param name="context">Context that is used to provide any semantics for the command.</param>
		/// <param name="args">Drag event arguments.</param>
		void DragOver( ICommandContext context, DragEventArgs args );

		/// <summary>
		/// Starts the drag-drop operation.
		/// </summary>
		/// <param name="context">Context that is used to provide any semantics for the command.</param>
		/// <param name="args">Drag event arguments.</param>
		void DragDrop( ICommandContext context, DragEventArgs args );
	}
}
