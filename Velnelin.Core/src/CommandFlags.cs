using System;

namespace Velnelin.Core {
	/// <summary>
	/// Defines flags that specify the flags of a command instance.
	/// </summary>
	[Flags]
	public enum CommandFlags {
		/// <summary>
		/// No flags.
		/// </summary>
		None		= 0x0,

		/// <summary>
		/// The command has an associated image.
		/// </summary>
		HasImage	= 0x1,

		/// <summary>
		/// The command is a composite command.
		/// </summary>
		Composite	= 0x2,

		/// <summary>
		/// The command defines an actual implementation.
		/// </summary>
		Executable	= 0x4,

		/// <summary>
		/// The command supports the roll-back operation of a command.
		/// </summary>
		Reversible	= 0x8
	}
}
