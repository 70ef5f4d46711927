using System;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Asks the handler of contact part requests to act on an instant messaging address.
	/// </summary>
	public sealed class ImRequestEventArgs : EventArgs
	{
		public ImRequestEventArgs(IImAddress address, ImRequestAction action)
		{
			address_ = address;
			action_ = action;
		}

		public IImAddress Address
		{
			get { return address_; }
		}

		public ImRequestAction Action
		{
			get { return action_; }
		}

		readonly IImAddress address_;
		readonly ImRequestAction action_;
	}
}
