namespace Velnelin.Core.Contacts {
	/// <summary>
	/// Format for sending emails to a specific email address.
	/// </summary>
	public enum EmailSendFormat {
		/// <summary>
		/// Standard formatting.
		/// </summary>
		Default = Automatic,

		/// <summary>
		/// Automatic mode.
		/// </summary>
		Automatic = 0,

		/// <summary>
		/// Plain text mode.
		/// </summary>
		PlainText,

		/// <summary>
		/// HTML mode.
		/// </summary>
		Html
	}
}
