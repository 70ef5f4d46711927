/*
 * A contact collection property named "contact.addresses.web" that exposes its values as web
 * addresses.
 */
namespace Velnelin.Core.Contacts
{
	public sealed class ContactWebAddressesProperty : ContactCollectionPropertyBase, IContactWebAddressesProperty
	{
		#region Ctors/Dtor

		public ContactWebAddressesProperty()
			: base("contact.addresses.web", "WebAddresses")
		{
		}

		#endregion

		#region IContactWebAddressesProperty Members

		/// <inheritdoc/>
		public IWebAddressCollection Addresses
		{
			get
			{
				// The wrapper is created once over the same Values and cached, so later reads
				// share it.
				if (addresses_ == null)
					addresses_ = new ContactWebAddressCollectionWrapper((PropertyValues)(object)Values);
				return addresses_;
			}
		}

		#endregion

		#region Private Members

		private ContactWebAddressCollectionWrapper	addresses_;

		#endregion
	}
}
