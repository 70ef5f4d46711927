namespace Velnelin.Core.Contacts {
	/// <summary>
	/// AddressRequestAction denotes an action which can be requested to perform on the address.
	/// </summary>
	public enum AddressRequestAction {
		/// <summary>
		/// GetMap is the only action this enum defines.
		/// </summary>
		GetMap
	}
}
