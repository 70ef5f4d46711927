namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Base of the parts of a contact (addresses, phones, e-mail, IM and web addresses): a field
	/// container with a part type, a preferred flag, a readable type and a display name.
	/// </summary>
	public abstract class ContactPartImpl : ContactFieldContainer, IContactPart
	{
		protected ContactPartImpl(ContactPartType type, string propertyName, string fieldName)
			: base(propertyName, fieldName)
		{
			type_ = type;
		}

		/// <summary>
		/// A field name that includes the part type, so parts of different types keep separate fields.
		/// </summary>
		protected internal static string FldName(string baseName, ContactPartType type)
		{
			return baseName + type.ToString();
		}

		public ContactPartType Type
		{
			get { return type_; }
		}

		/// <summary>
		/// Reads as the part type's name until one is set.
		/// </summary>
		public string HumanReadableType
		{
			get
			{
				string s = (Access(ContactProperties.HumanReadableType) as SimpleStringContactField).Value;
				return s.Length > 0 ? s : type_.ToString();
			}
			set { (Access(ContactProperties.HumanReadableType) as SimpleStringContactField).Value = value; Dirty = true; }
		}

		public bool IsPreferred
		{
			get { return (Access(ContactProperties.IsPrefered) as SimpleBooleanContactField).Value; }
			set { (Access(ContactProperties.IsPrefered) as SimpleBooleanContactField).Value = value; Dirty = true; }
		}

		public string DisplayName
		{
			get { return (Access(ContactProperties.DisplayName) as SimpleStringContactField).Value; }
			set { (Access(ContactProperties.DisplayName) as SimpleStringContactField).Value = value; Dirty = true; }
		}

		protected override IProperty CreateProperty(string propertyName)
		{
			IContactField field = null;
			switch (propertyName)
			{
				case ContactProperties.IsPrefered:
					field = new SimpleBooleanContactField(FldName(ContactFields.IsPrefered, type_), propertyName);
					break;
				case ContactProperties.Type:
					field = new SimpleIntContactField(FldName(ContactFields.Type, type_), propertyName, (int)type_);
					break;
				case ContactProperties.HumanReadableType:
					field = new SimpleStringContactField(FldName(ContactFields.HumanReadableType, type_), propertyName);
					break;
				case ContactProperties.DisplayName:
					field = new SimpleStringContactField(FldName(ContactFields.DisplayName, type_), propertyName);
					break;
			}
			if (field != null)
				Fields.Add(field);
			return field;
		}

		readonly ContactPartType type_;
	}
}
