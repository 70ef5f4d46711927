/*
 * The contact property that holds IM addresses, exposed as a typed collection wrapped around the
 * property's own values. The wrapper is created on first read and reused afterwards, so changes
 * made through it act on the same values.
 */
namespace Velnelin.Core.Contacts
{
    public sealed class ContactImAddressesProperty : ContactCollectionPropertyBase, IContactImAddressesProperty
    {
        private ContactImAddressCollectionWrapper addresses_;
        public ContactImAddressesProperty() : base("contact.addresses.im", "ImAddresses")
        {
        }

        public IImAddressCollection Addresses
        {
            get
            {
                if (addresses_ == null)
                {
                    addresses_ = new ContactImAddressCollectionWrapper((PropertyValues)(object)Values);
                }
                return addresses_;
            }
        }
    }
}
