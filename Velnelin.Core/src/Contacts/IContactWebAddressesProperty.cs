/*
 * A contact field that exposes a web address collection through a get-only property.
 */
namespace Velnelin.Core.Contacts {
	public interface IContactWebAddressesProperty : IContactField {
		IWebAddressCollection Addresses { get; }
	}
}
