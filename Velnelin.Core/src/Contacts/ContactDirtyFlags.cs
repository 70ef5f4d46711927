/*
 * Bit flags naming which parts of a contact changed. The bits can be combined, and None means no
 * part changed.
 */
namespace Velnelin.Core.Contacts {
	using System;

	[Flags]
	public enum ContactDirtyFlags {
		None = 0,
		Core = 1 << 0,
		Personal = 1 << 1,
		Categories = 1 << 2,
		Phones = 1 << 3,
		Addresses = 1 << 4,
		Emails = 1 << 5,
		IMs = 1 << 6,
		Links = 1 << 7
	}
}
