/*
 * Models a contact's phone number as a contact part. Number and phone flags are fields created on
 * first access, named with the part type so each type's fields stay apart. ToString joins the
 * readable type, name and number into one display line.
 */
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
			// The flags are stored in an int field and cast back to the enum on each read.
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

		/// <summary>
		/// Like the e-mail and IM parts: "Home: Ann  (555 1234)", "Home: 555 1234" without a
		/// display name, and an empty string when both are blank.
		/// </summary>
		public override string ToString()
		{
			string s = null;
			StringBuilder b = new StringBuilder();
			if ((s = DisplayName) != null && (s = s.Trim()).Length > 0)
				b.Append(s);
			// The number is wrapped in "  (" and ")" only when a name came first. For example, a
			// blank name and a Number of " 555 " append just "555", which then becomes "Home:
			// 555".
			if ((s = Number) != null && (s = s.Trim()).Length > 0)
				b.AppendFormat("{0}{1}{2}", b.Length > 0 ? "  (" : "", s, b.Length > 0 ? ")" : "");
			// The type prefix is added only when something was appended, so a part with neither
			// name nor number prints as an empty string.
			if (b.Length > 0)
				b.Insert(0, string.Format("{0}: ", HumanReadableType));
			return b.ToString();
		}

		protected override IProperty CreateProperty(string propertyName)
		{
			// The base's fields (preferred flag, type, readable type, display name) are tried
			// first; only names it doesn't know reach the phone switch below.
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
			// An unknown name adds nothing to Fields and returns null.
			if (field != null)
				Fields.Add(field);
			return field;
		}
	}
}
