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
		MatchCase	= 0x0001
	}
}
