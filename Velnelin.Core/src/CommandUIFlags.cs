using System;

namespace Velnelin.Core {
	/// <summary>
	/// Defines flags that specify the UI flags of a command instance.
	/// </summary>
	[Flags]
	public enum CommandUIFlags {
		/// <summary>
		/// No UI flags.
		/// </summary>
		None	= 0x00,

		/// <summary>
		/// The command has a chechable state represented by a check button.
		/// </summary>
		CheckBox= 0x02,

		/// <summary>
		/// The command has a checkable state represented by a radio button.
		/// </summary>
		RadioBox= 0x04,

		/// <summary>
		/// The command is disabled.
		/// </summary>
		Disabled= 0x08,

		/// <summary>
		/// The command is hidden.
		/// </summary>
		Hidden	= 0x10,

		/// <summary>
		/// The command is checked (only valid for CheckBox or RadioBox).
		/// </summary>
		Checked	= 0x20,

		/// <summary>
		/// The first command of a new command group.
		/// </summary>
		Group	= 0x40,

		/// <summary>
		/// The command will not show a title.
		/// </summary>
		NoTitle	= 0x80
	}
}
