/*
 * A typed list of a contact's email addresses, with personal, business and other shortcuts and a
 * shared icon.
 */
namespace Velnelin.Core.Contacts {
	using System.Drawing;

	public interface IEmailAddressCollection : ITypedCollection<IEmailAddress> {
		Image Icon { get; }

		IEmailAddress Personal { get; }
		IEmailAddress Business { get; }
		IEmailAddress Other { get; }
	}
}
