/*
 * A contact field that exposes an email address collection through a get-only property.
 */
namespace Velnelin.Core.Contacts {
	public interface IContactEmailAddressesProperty : IContactField {
		IEmailAddressCollection Addresses { get; }
	}
}
