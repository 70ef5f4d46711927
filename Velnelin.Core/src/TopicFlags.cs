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
		// Pinning a topic in its channel puts it in the Compass; unpinning it there takes it out.
		ListPinned = InCompass,
		BrandedContent = 1 << 4
	}
}
