namespace Velnelin.Core {
	/// <summary>
	/// Indicates a certain account configuration mode.
	/// </summary>
	public enum AccountConfigMode {
		/// <summary>
		/// Edit an existing account.
		/// </summary>
		Edit,

		/// <summary>
		/// Create a new account.
		/// </summary>
		Create,

		// the names the account dialogs and the account manager use
		Config = Edit,
		New = Create,
		NewAccount = Create
	}
}
