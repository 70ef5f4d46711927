namespace Velnelin.Core.Contacts {
	/// <summary>
	/// Encapsulates categories connected to the associated contact.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A <see cref="ContactCategoriesProperty"/> encapsulates categories that the associated contact belongs to.
	/// </para>
	/// <para>
	/// Refer to the <see cref="IContactCategoriesProperty"/> for detailed description of the class members.
	/// </para>
	/// </remarks>
	/// <seealso cref="IContactCategoriesProperty"/>
	public sealed class ContactCategoriesProperty : ContactCollectionPropertyBase, IContactCategoriesProperty {
		public ContactCategoriesProperty()
			: base("contact.categories", "Categories") {
		}

		public IContactCategoryCollection Categories {
			get {
				// The wrapper is created on first access and then reused. It wraps this property's
				// own value list, so changes made through Categories go straight into Values.
				if (this.categories_ == null)
					this.categories_ = new ContactCategoryCollectionWrapper((PropertyValues) this.Values);
				return this.categories_;
			}
		}

		private ContactCategoryCollectionWrapper categories_;
	}
}
