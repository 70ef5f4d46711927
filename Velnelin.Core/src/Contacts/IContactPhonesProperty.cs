namespace Velnelin.Core.Contacts {
	/// <summary>
	/// Summary description for IContactPhonesProperty.
	/// </summary>
	public interface IContactPhonesProperty : IContactField {
		/// <summary>
		/// Exposes a contact's phones as a single field.
		/// </summary>
		IPhoneCollection Phones { get; }
	}
}
