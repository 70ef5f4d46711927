/*
 * A contact field that exposes a category collection through a get-only property.
 */
namespace Velnelin.Core.Contacts {
	public interface IContactCategoriesProperty : IContactField {
		IContactCategoryCollection Categories { get; }
	}
}
