using System;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Search match options
	/// </summary>
	[Flags]
	public enum MatchOptions
	{
		/// <summary>No match options</summary>
		None		= 0x0000,

		/// <summary>Match case</summary>
		MatchCase	= 0x0001,

		/// <summary>The condition is not shown to the user (set on searches the program builds)</summary>
		NotPresent	= 0x0002
	}
}
