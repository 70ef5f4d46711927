/*
 * An instant messenger address as a contact field and part, holding its service kind, id and icon.
 */
namespace Velnelin.Core.Contacts {
	using System.Drawing;

	public interface IImAddress : IContactField, IContactPart, IContactFieldContainer {
		ImAddressKind Kind { get; set; }
		string Id { get; set; }

		Image Icon { get; }
	}
}
