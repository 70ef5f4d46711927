namespace Velnelin.Core.Contacts {
	/// <summary>
	/// IContactField is an interface to contact attribute edited by users on the
	/// contact page.
	/// </summary>
	public interface IContactField : IProperty, IDataItem{
		/// <summary>
		/// Empty marks a field that has no value.
		/// </summary>
		ContactFieldFlags FieldFlags { get; set; }
		string FieldName { get; }
		string HumanReadableName { get; }
	}
}
