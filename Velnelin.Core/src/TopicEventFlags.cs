/*
 * Bit flags describing a topic event, which can be combined in any mix.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum TopicEventFlags {
		None = 0,
		SystemGenerated = 1 << 0,
		HasAttachments = 1 << 1,
		Note = 1 << 2
	}
}
