using System;

namespace Velnelin.Core {
	/// <summary>
	/// Defines flags that specify the state of objects that implement the IContent interface.
	/// </summary>
	[Flags]
	public enum ContentFlags {
		/// <summary>
		/// The content is a plain vanilla content.
		/// </summary>
		None		= 0,

		/// <summary>
		/// The content is shareable.
		/// </summary>
		Shareable	= 1
	}
}
