using System;

namespace Velnelin.Core {
	/// <summary>
	/// DataItem flags.
	/// </summary>
	[Flags]
	public enum DataItemFlags {
		/// <summary>
		/// None.
		/// </summary>
		None	= 0x00,

		/// <summary>
		/// Represents a new item.
		/// </summary>
		New		= 0x01,

		/// <summary>
		/// Represents a dirty item.
		/// </summary>
		Dirty	= 0x02,

		/// <summary>
		/// A partial item that needs to be fully initialized.
		/// </summary>
		Partial	= 0x04
	}
}
