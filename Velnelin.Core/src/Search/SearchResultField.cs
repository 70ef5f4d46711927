/*
 * Binds a search field to the name and description shown for it among results; all three are set
 * once at construction and none may be null.
 */
namespace Velnelin.Core.Search
{
	public sealed class SearchResultField : ISearchResultField
	{
		private ISearchField field_;
		private string name_;
		private string desc_;

		/// <summary>
		/// The display name defaults to the field's own name and the description to an empty
		/// string.
		/// </summary>
		public SearchResultField(ISearchField field)
			: this(field, field.Name, string.Empty)
		{ }

		public SearchResultField(ISearchField field, string name)
			: this(field, name, string.Empty)
		{ }

		public SearchResultField(ISearchField field, string name, string description)
		{
			Utility.EnsureNotNull(field, "field");
			Utility.EnsureNotNull(name, "name");
			Utility.EnsureNotNull(description, "description");
			field_ = field;
			name_ = name;
			desc_ = description;
		}

		public ISearchField Field
		{
			get { return field_; }
		}

		public string Name
		{
			get { return name_; }
		}

		public string Description
		{
			get { return desc_; }
		}
	}
}
