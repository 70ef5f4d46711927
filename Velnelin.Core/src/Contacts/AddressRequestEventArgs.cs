using System;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Asks the handler of contact part requests to act on a postal address (show it on a map).
	/// </summary>
	public sealed class AddressRequestEventArgs : EventArgs
	{
		public AddressRequestEventArgs(IAddress address, AddressRequestAction action)
		{
			address_ = address;
			action_ = action;
		}

		public IAddress Address
		{
			get { return address_; }
		}

		public AddressRequestAction Action
		{
			get { return action_; }
		}

		readonly IAddress address_;
		readonly AddressRequestAction action_;
	}
}
