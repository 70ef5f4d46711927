/*
 * Bit flags for window setup. Bit 6 is skipped, so SetTag is 128 and ShowInTaskBar is 256.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum WindowFlags {
		None = 0,
		CenterParent = 1 << 0,
		SetTitle = 1 << 1,
		Resizeable = 1 << 2,
		ControlBox = 1 << 3,
		MinimizeButton = 1 << 4,
		MaximizeButton = 1 << 5,
		SetTag = 1 << 7,
		ShowInTaskBar = 1 << 8
	}
}
