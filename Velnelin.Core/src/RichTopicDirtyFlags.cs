/*
 * Bit flags for the changed collections of a rich topic, which can be combined.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum RichTopicDirtyFlags {
		None = 0,
		Events = 1 << 0,
		EventDescriptors = 1 << 1,
		DocumentEvents = 1 << 2
	}
}
