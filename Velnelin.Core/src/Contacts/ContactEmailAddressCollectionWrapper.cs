/*
 * Presents contact email values as a collection of email addresses with fixed personal, business
 * and other slots. Each slot getter searches for an address of that type and, when none exists,
 * creates one, labels it and adds it, so reading a slot can grow the collection.
 */
using System;
using System.Drawing;

namespace Velnelin.Core.Contacts
{
public sealed class ContactEmailAddressCollectionWrapper : BaseToDerivedCollectionWrapper<object, IEmailAddress>, IEmailAddressCollection
{
	public ContactEmailAddressCollectionWrapper(PropertyValues values)
		: base(values)
	{
	}

	#region IEmailAddressCollection Members

	/// <inheritdoc/>
	public Image Icon
	{
		get {return Utility.GetEmbeddedImage("ContactParts.Emails.png");}
	}

	/// <inheritdoc/>
	public IEmailAddress Personal
	{
		get {return Access(ContactPartType.Home);}
	}

	/// <inheritdoc/>
	public IEmailAddress Business
	{
		get {return Access(ContactPartType.Business);}
	}

	/// <inheritdoc/>
	public IEmailAddress Other
	{
		get {return Access(ContactPartType.Other);}
	}		
	
	#endregion

	/// <summary>
	/// Returns the first address whose type matches; a new address is labelled "Personal" for Home
	/// and by the enum name otherwise, for example "Business", before it is added.
	/// </summary>
	private IEmailAddress Access(ContactPartType type)
	{
		foreach (IEmailAddress address in Utility.Enumerate<IEmailAddress>(this))
		{	
			// return it by the specified type
			if (address.Type == type)
				return address;
		}
		
		// return fresh?
		IEmailAddress newAddress = new ContactEmailAddress(type);
		switch (type)
		{
		// custom naming
		case ContactPartType.Home:
			newAddress.HumanReadableType = "Personal";
			break;
		default:
			newAddress.HumanReadableType = type.ToString();
			break;
		}
		Add(newAddress);
		
		return newAddress;
	}
}

} // Velnelin.Core.Contacts
