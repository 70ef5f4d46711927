using System.Windows.Forms;

namespace Velnelin.Core {
	/// <summary>
	/// Event handler for drag-drop events.
	/// </summary>
	public delegate void DragDropEventHandler( object sender, ICommandContext context, DragEventArgs args );
}
