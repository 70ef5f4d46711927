/*
 * Bit flags for the changed parts of a message. All is 0xFFFF, which covers the nine defined bits
 * plus unused bits up to bit 15.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum MessageDirtyFlags {
		None = 0,
		Core = 1 << 0,
		Recipients = 1 << 1,
		Contents = 1 << 2,
		Attachments = 1 << 3,
		Headers = 1 << 4,
		ReadFlag = 1 << 5,
		MessageFlags = 1 << 6,
		Threading = 1 << 7,
		Color = 1 << 8,
		All = 0xFFFF
	}
}
