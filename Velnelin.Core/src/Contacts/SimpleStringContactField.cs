namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// A contact field whose value is a string, empty unless given.
	/// </summary>
	public class SimpleStringContactField : SimpleContactFieldImpl<string>
	{
		public SimpleStringContactField(string fieldName, string propertyName)
			: this(fieldName, propertyName, string.Empty)
		{
		}

		public SimpleStringContactField(string fieldName, string propertyName, string value)
			: base(fieldName, propertyName, value)
		{
		}
	}
}
