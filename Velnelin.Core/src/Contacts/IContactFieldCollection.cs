/*
 * A typed collection of contact fields with no members of its own.
 */
namespace Velnelin.Core.Contacts
{
	public interface IContactFieldCollection : ITypedCollection<IContactField>
	{
	}
}
