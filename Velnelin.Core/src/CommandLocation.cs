using System;

namespace Velnelin.Core {
	/// <summary>
	/// Defines flags that specify where a command is hosted in the UI.
	/// </summary>
	[Flags]
	public enum CommandLocation {
		/// <summary>
		/// No location.
		/// </summary>
		None	= 0x0,

		/// <summary>
		/// The command is hosted in a menu.
		/// </summary>
		Menu	= 0x1,

		/// <summary>
		/// The command is hosted in a toolbar.
		/// </summary>
		ToolBar	= 0x2
	}
}
