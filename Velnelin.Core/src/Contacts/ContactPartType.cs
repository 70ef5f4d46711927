namespace Velnelin.Core.Contacts {
	/// <summary>
	/// Specifies, which part of the contact (home/business/other) we operate on currently.
	/// </summary>
	public enum ContactPartType {
		/// <summary>
		/// The part with information related to home (home phone numbers, home address etc).
		/// </summary>
		Home,

		/// <summary>
		/// The part with information related to business (business phone numbers, business address etc).
		/// </summary>
		Business,

		/// <summary>
		/// The part with information about other stuff.
		/// </summary>
		Other,

		/// <summary>
		/// No part type chosen.
		/// </summary>
		None = -1
	}
}
