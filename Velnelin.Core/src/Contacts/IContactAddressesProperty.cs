/*
 * A contact field that exposes an address collection through a get-only property.
 */
namespace Velnelin.Core.Contacts {
	public interface IContactAddressesProperty : IContactField {
		IAddressCollection Addresses { get; }
	}
}
