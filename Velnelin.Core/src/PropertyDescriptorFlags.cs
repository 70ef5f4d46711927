/*
 * Bit flags marking whether a property can be shown and edited, and both can be set together.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum PropertyDescriptorFlags {
		None = 0,
		Presentable = 1 << 0,
		Editable = 1 << 1
	}
}
