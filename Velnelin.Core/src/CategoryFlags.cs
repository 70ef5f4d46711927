using System;

namespace Velnelin.Core {
	/// <summary>
	/// Defines flags that specify the state of a Category instance.
	/// </summary>
	[Flags]
	public enum CategoryFlags {
		/// <summary>
		/// The category has not been flagged
		/// </summary>
		None	= 0x0000,
		/// <summary>
		/// The category is a system category
		/// </summary>
		System	= 0x0001,
		AutoFileEnabled	= 0x0002
	}
}
