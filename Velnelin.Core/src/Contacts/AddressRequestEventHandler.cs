namespace Velnelin.Core.Contacts {
	/// <summary>
	/// AddressRequestEventHandler is a delegate type for hooking up an address request handler.
	/// </summary>
	public delegate void AddressRequestEventHandler(object sender, AddressRequestEventArgs eventArgs);
}
