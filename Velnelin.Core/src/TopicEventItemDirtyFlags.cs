/*
 * Bit flags marking whether an event item's core or its field values changed.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum TopicEventItemDirtyFlags {
		None = 0,
		Core = 1 << 0,
		FieldValues = 1 << 1
	}
}
