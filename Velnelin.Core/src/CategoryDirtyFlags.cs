using System;

namespace Velnelin.Core {
	/// <summary>
	/// Defines flags that specify the dirty state of a category
	/// </summary>
	[Flags]
	public enum CategoryDirtyFlags {
		/// <summary>
		/// The category is not dirty
		/// </summary>
		None        = 0x0000,
		/// <summary>
		/// The category's core properties have been changed
		/// </summary>
		Core        = 0x0001,
		/// <summary>
		/// The category's image has been changed
		/// </summary>
		Image       = 0x0002,
		/// <summary>
		/// The category's topics have been changed (added, removed)
		/// </summary>
		Topics      = 0x0004,
		/// <summary>
		/// The category's flags have been changed
		/// </summary>
		Flags       = 0x0008
	}
}
