/*
 * Bit flags for a contact field. Besides None, Empty is the only flag defined.
 */
namespace Velnelin.Core.Contacts {
	using System;

	[Flags]
	public enum ContactFieldFlags {
		None = 0,
		Empty = 1 << 0,
	}
}
