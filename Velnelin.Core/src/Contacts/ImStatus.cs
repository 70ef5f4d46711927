using System;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Instant messaging status.
	/// </summary>
	[Flags]
	public enum ImStatus
	{
		/// <summary>
		/// Status is unknown.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Contact is online.
		/// </summary>
		Online = 1 << 0
	}
}
