/*
 * Bit flags marking which parts of a topic changed, and they can be combined.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum TopicDirtyFlags {
		None = 0,
		Flags = 1 << 0,
		Core = 1 << 1,
		Image = 1 << 2
	}
}
