/*
 * A postal address as a contact field, part and field container, with editable address lines,
 * usage flags, an icon and a one-string form from ToMappableString.
 */
namespace Velnelin.Core.Contacts {
	using System.Drawing;

	public interface IAddress : IContactField, IContactPart, IContactFieldContainer {
		AddressFlags AddressFlags { get; set; }

		string Street { get; set; }
		string City { get; set; }
		string State { get; set; }
		string Zip { get; set; }
		string Country { get; set; }

		Image Icon { get; }

		string ToMappableString();
	}
}
