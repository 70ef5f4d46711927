using Velnelin.Core.Contacts;
using System;

namespace Velnelin.Core {
	/// <summary>
	/// Encapsulates functionality pertaining to the handling of contact persons.
	/// </summary>
	public interface IContactManager {
		/// <summary>
		/// Gets the provider associated with an instance. A contact data provider
		/// instance is used to load, save and search for contacts.
		/// </summary>
		IContactDataProvider Provider { get; }
		/// <summary>
		/// Gets a collection of contacts.
		/// </summary>
		IContactCollection Contacts { get; }
		/// <summary>
		/// Adds a contact.
		/// </summary>
		/// <param name="contact">Contact to add.</param>
		void AddContact( IContact contact );
		/// <summary>
		/// Gets a contact by its ID in a synchrnous manner.
		/// </summary>
		/// <param name="contactId">Contact's ID.</param>
		/// <returns>Contact object or null if no contact with the specified ID exists.</returns>
		IContact GetContact( Guid contactId );
		/// <summary>
		/// Deletes a contact.
		/// </summary>
		/// <param name="contact">Contact to delete.</param>
		void DeleteContact( IContact contact );
		/// <summary>
		/// Returns the contacts that have one of their parts matching the specified search criteria.
		/// </summary>
		IContact[] Search( string contactPart );
	}
}
