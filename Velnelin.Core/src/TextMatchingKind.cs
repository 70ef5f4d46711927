/*
 * Text matching modes, plus a separate flag enum whose only option is case-sensitive matching.
 */
namespace Velnelin.Core {
	using System;

	public enum TextMatchingKind {
		Exact = 0,
		StartsWith = 1,
		EndsWith = 2,
		Contains = 3,
		RegEx = 4,
		Wildcards = 5
	}

	[Flags]
	public enum TextMatchingOptions {
		None = 0,
		MatchCase = 1 << 0
	}
}
