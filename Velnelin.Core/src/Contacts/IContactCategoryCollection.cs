/*
 * A typed collection of contact categories with no members of its own.
 */
namespace Velnelin.Core.Contacts
{
	public interface IContactCategoryCollection : ITypedCollection<IContactCategory>
	{
	}
}
