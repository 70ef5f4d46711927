/*
 * Pairs a one-value property with a field name and flags so it can serve as a contact field. The
 * human-readable name is simply the field name.
 */
namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// A contact field holding one value of type T.
	/// </summary>
	public class SimpleContactFieldImpl<T> : SimplePropertyImpl<T>, IContactField
	{
		public SimpleContactFieldImpl(string fieldName, string propertyName, T value)
			: base(propertyName, value)
		{
			fieldName_ = Utility.NotNull(fieldName, "fieldName");
		}

		public ContactFieldFlags FieldFlags
		{
			get { return fieldFlags_; }
			set { fieldFlags_ = value; }
		}

		public string FieldName
		{
			get { return fieldName_; }
		}

		public string HumanReadableName
		{
			get { return fieldName_; }
		}

		readonly string fieldName_;
		/// <summary>
		/// The flags start at the enum's zero value until they are set.
		/// </summary>
		ContactFieldFlags fieldFlags_;
	}
}
