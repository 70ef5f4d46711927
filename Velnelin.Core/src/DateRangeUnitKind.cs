namespace Velnelin.Core {
	/// <summary>
	/// Specifies the date range unit kind.
	/// </summary>
	public enum DateRangeUnitKind {
		/// <summary>
		/// Relative in days.
		/// </summary>
		Days,

		/// <summary>
		/// Relative in weeks.
		/// </summary>
		Weeks,

		/// <summary>
		/// Absolute in months.
		/// </summary>
		Months
	}
}
