/*
 * A typed collection of contact fields exposed through the contact field collection interface.
 */
namespace Velnelin.Core.Contacts
{
	public class ContactFieldCollection : TypedCollection<IContactField>, IContactFieldCollection
	{
		#region Ctors/Dtor

		/// <summary>
		/// Ctor.
		/// </summary>
		public ContactFieldCollection()
		{
		}

		#endregion
	}
}
