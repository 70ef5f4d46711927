/*
 * Presents a PropertyValues store as a contact category collection, casting items to
 * IContactCategory on read.
 */
namespace Velnelin.Core.Contacts
{
	public sealed class ContactCategoryCollectionWrapper : 
		BaseToDerivedCollectionWrapper<object, IContactCategory>, IContactCategoryCollection
	{
		public ContactCategoryCollectionWrapper(PropertyValues values) : base( values ) {}

	}	// ContactCategoryCollectionWrapper
}
