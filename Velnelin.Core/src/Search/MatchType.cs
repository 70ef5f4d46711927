using System;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Types of search conditions matching
	/// </summary>
	[Flags]
	public enum MatchType
	{
		/// <summary>Invalid match type value</summary>
		Invalid	= 0x00000000,

		/// <summary>Exact match</summary>
		Exact	= 0x00000001,

		/// <summary>Starts with match</summary>
		StartsWith	= 0x00000002,

		/// <summary>Ends with match</summary>
		EndsWith	= 0x00000004,

		/// <summary>Contains match</summary>
		Contains	= 0x00000008,

		/// <summary>Regular expression match</summary>
		RegEx		= 0x00000010,

		/// <summary>Wildcards match</summary>
		Wildcards	= 0x00000020,

		/// <summary>Less operator match</summary>
		Less		= 0x00000040,

		/// <summary>Less or equal match</summary>
		LessOrEqual	= 0x00000080,

		/// <summary>Greater operator match</summary>
		Greater		= 0x00000100,

		/// <summary>Greater or equal match</summary>
		GreaterOrEqual	= 0x00000200,

		/// <summary>Between operator</summary>
		Between			= 0x00000400,

		/// <summary>Today match</summary>
		Today			= 0x00000800,

		/// <summary>Yesterday match</summary>
		Yesterday		= 0x00001000,

		/// <summary>This week match</summary>
		ThisWeek		= 0x00002000,

		/// <summary>This month match</summary>
		ThisMonth		= 0x00004000,

		/// <summary>This quarter match</summary>
		ThisQuarter		= 0x00008000,

		/// <summary>This year match</summary>
		ThisYear		= 0x00010000,

		/// <summary>Last week match</summary>
		LastWeek		= 0x00020000,

		/// <summary>Last month match</summary>
		LastMonth		= 0x00040000,

		/// <summary>Last quarter match</summary>
		LastQuarter		= 0x00080000,

		/// <summary>Last year match</summary>
		LastYear		= 0x00100000,


		/// <summary>Common types</summary>
		Common		= 0x00000001,

		/// <summary>String types</summary>
		StringsOnly		= 0x0000003e,

		/// <summary>Number and dates</summary>
		NumberAndDates	= 0x000007c0,

		/// <summary>Relative dates only</summary>
		DatesOnly		= 0x001ff800,

		/// <summary>Date comparisons and relative dates</summary>
		Dates			= 0x001fffc0
	}
}
