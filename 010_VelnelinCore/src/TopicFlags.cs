namespace Velnelin.Core {
	using System;

	[Flags]
	public enum TopicFlags {
		None = 0,
		/// <summary>
		/// Bits combine with |.
		/// </summary>
		System = 1 << 0,
		DocsOnly = 1 << 1,
		InCompass = 1 << 2,
		ListPinned = 1 << 3,
		BrandedContent = 1 << 4
	}
}
