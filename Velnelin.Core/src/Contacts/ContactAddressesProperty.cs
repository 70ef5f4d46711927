/*
 * Exposes a contact's addresses property as a typed address collection.
 */
namespace Velnelin.Core.Contacts {
	public sealed class ContactAddressesProperty : ContactCollectionPropertyBase, IContactAddressesProperty {
		public ContactAddressesProperty() : base( "contact.addresses", "Addresses") {
		}
		
		public IAddressCollection Addresses {
			get {
				// The wrapper is built over this property's values on first access and reused
				// afterwards.
				if( null == addresses_ ) {
					addresses_ = new ContactAddressCollectionWrapper( (PropertyValues) this.Values);
				}
				return addresses_;
			}
		}

		private ContactAddressCollectionWrapper addresses_;
	}
}
