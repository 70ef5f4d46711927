using System.Drawing;
using System.Text;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// A phone number of a contact.
	/// </summary>
	public sealed class ContactPhone : ContactPartImpl, IPhone
	{
		public ContactPhone(ContactPartType type)
			: base(type, ContactProperties.PhoneContainer, ContactFields.PhoneField)
		{
		}

		public PhoneFlags PhoneFlags
		{
			get { return (PhoneFlags)(Access(ContactProperties.PhoneFlags) as SimpleIntContactField).Value; }
			set { (Access(ContactProperties.PhoneFlags) as SimpleIntContactField).Value = (int)value; Dirty = true; }
		}

		public string Number
		{
			get { return (Access(ContactProperties.PhoneNumber) as SimpleStringContactField).Value; }
			set { (Access(ContactProperties.PhoneNumber) as SimpleStringContactField).Value = value; Dirty = true; }
		}

		public Image Icon
		{
			get { return Utility.GetEmbeddedImage("ContactParts.Phones.png"); }
		}

		public override string ToString()
		{
			StringBuilder b = new StringBuilder(Number);
			if (HumanReadableType.Length > 0)
				b.Insert(0, string.Format("{0}: ", HumanReadableType));
			return b.ToString();
		}

		protected override IProperty CreateProperty(string propertyName)
		{
			IProperty x = base.CreateProperty(propertyName);
			if (x != null)
				return x;

			IContactField field = null;
			switch (propertyName)
			{
				case ContactProperties.PhoneFlags:
					field = new SimpleIntContactField(FldName(ContactFields.PhoneFlags, Type), propertyName);
					break;
				case ContactProperties.PhoneNumber:
					field = new SimpleStringContactField(FldName(ContactFields.PhoneNumber, Type), propertyName);
					break;
			}
			if (field != null)
				Fields.Add(field);
			return field;
		}
	}
}
