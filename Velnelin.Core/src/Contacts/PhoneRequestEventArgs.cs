using System;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Asks the handler of contact part requests to act on a phone number (call it).
	/// </summary>
	public sealed class PhoneRequestEventArgs : EventArgs
	{
		public PhoneRequestEventArgs(IPhone phone)
		{
			phone_ = phone;
		}

		public IPhone Phone
		{
			get { return phone_; }
		}

		readonly IPhone phone_;
	}
}
