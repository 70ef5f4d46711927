/*
 * Bit flags marking which parts of a topic event descriptor changed, and they can be combined.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum TopicEventDescriptorDirtyFlags {
		None = 0,
		Image = 1 << 0,
		MessageDescriptor = 1 << 1,
		ItemDescriptors = 1 << 2
	}
}
