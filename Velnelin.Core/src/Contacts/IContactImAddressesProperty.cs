/*
 * A contact field that exposes an instant messenger address collection through a get-only
 * property.
 */
namespace Velnelin.Core.Contacts {
	public interface IContactImAddressesProperty : IContactField {
		IImAddressCollection Addresses { get; }
	}
}
