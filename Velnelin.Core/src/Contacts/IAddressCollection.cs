/*
 * A typed list of a contact's addresses, with home, business and other shortcuts and a shared
 * icon.
 */
namespace Velnelin.Core.Contacts {
	using System.Drawing;

	public interface IAddressCollection : ITypedCollection<IAddress> {
		Image Icon { get; }

		IAddress Home { get; }
		IAddress Business { get; }
		IAddress Other { get; }
	}
}
