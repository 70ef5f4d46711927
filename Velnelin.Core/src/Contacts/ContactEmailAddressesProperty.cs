/*
 * Exposes the values of the e-mail addresses contact property through a typed collection wrapper
 * built on first access.
 */
namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Contact property "contact.addresses.email" exposing its values as a web address collection.
	/// </summary>
	public sealed class ContactEmailAddressesProperty : ContactCollectionPropertyBase, IContactEmailAddressesProperty
	{
		#region Ctors/Dtor

		public ContactEmailAddressesProperty()
			: base("contact.addresses.email", "EmailAddresses")
		{
		}

		#endregion

		#region IContactEmailAddressesProperty Members

		/// <inheritdoc/>
		public IEmailAddressCollection Addresses
		{
			get
			{
				// Built once over this property's Values and cached, so every later read returns
				// the same wrapper.
				if (addresses_ == null)
					addresses_ = new ContactEmailAddressCollectionWrapper((PropertyValues)(object)Values);
				return addresses_;
			}
		}

		#endregion

		#region Private Members

		private ContactEmailAddressCollectionWrapper	addresses_;

		#endregion
	}
}
