namespace Velnelin.Core.Contacts {
	using System;

	/// <summary>
	/// Flags which can be set for a certain address.
	/// </summary>
	[Flags]
	public enum AddressFlags {
		/// <summary>
		/// Bits combine, so one address can be both Mailing and Billing.
		/// </summary>
		None = 0,
		Mailing = 1 << 0,
		Shipping = 1 << 1,
		Billing	= 1 << 2,
	}
}
