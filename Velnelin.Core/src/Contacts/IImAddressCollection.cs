/*
 * A typed list of a contact's instant messenger addresses, with one shortcut property per
 * messenger service and a shared icon.
 */
namespace Velnelin.Core.Contacts {
	using System.Drawing;

	public interface IImAddressCollection : ITypedCollection<IImAddress> {
		Image Icon { get; }

		IImAddress Skype { get; }
		IImAddress ICQ { get; }
		IImAddress Messenger { get; }
		IImAddress Yahoo { get; }
		IImAddress AOL { get; }
		IImAddress GTalk { get; }
	}
}
