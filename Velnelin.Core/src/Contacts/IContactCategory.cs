namespace Velnelin.Core.Contacts {
	/// <summary>
	/// Summary description for IContactCategory.
	/// </summary>
	public interface IContactCategory : IDataItem {
		/// <summary>
		/// Categories are data items with a settable name.
		/// </summary>
		string Name { get; set; }
	}
}
