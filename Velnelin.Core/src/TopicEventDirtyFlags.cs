/*
 * Bit flags marking which parts of a topic event changed, and they can be combined.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum TopicEventDirtyFlags {
		None = 0,
		Core = 1 << 0,
		MessageState = 1 << 1,
		Items = 1 << 2
	}
}
