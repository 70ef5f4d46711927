using System;

namespace Velnelin.Core {
	/// <summary>
	/// Defines flags that represent a content direction.
	/// </summary>
	[Flags]
	public enum ContentDirection {
		/// <summary>
		/// An invalid direction.
		/// </summary>
		Invalid		= 0,

		/// <summary>
		/// Inbound.
		/// </summary>
		Inbound		= 0x1,

		/// <summary>
		/// Outbound.
		/// </summary>
		Outbound	= 0x2,

		/// <summary>
		/// Both directions.
		/// </summary>
		Both		= Inbound | Outbound
	}
}
