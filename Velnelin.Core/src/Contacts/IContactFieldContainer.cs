namespace Velnelin.Core.Contacts {
	/// <summary>
	/// Summary description for IContactFieldContainer.
	/// </summary>
	public interface IContactFieldContainer : IPropertyContainer, IContactField {
		/// <summary>
		/// A container is itself a field, so containers can nest.
		/// </summary>
		IContactFieldCollection Fields {get;}
	}
}
