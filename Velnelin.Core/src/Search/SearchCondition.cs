/*
 * Describes one search condition: an id, the field it applies to, a display name and a
 * description, plus changeable Required and Visible flags. Every constructor chains to the
 * five-argument one, which rejects a null field, name or description. Omitted values default to
 * the field's Name, an empty description and not required.
 */
using System;

namespace Velnelin.Core.Search
{
	public sealed class SearchCondition : ISearchCondition
	{
		#region Ctors/Dtor

		public SearchCondition(Guid id, ISearchField field)
			: this(id, field, field.Name, string.Empty, false)
		{
		}

		public SearchCondition(Guid id, ISearchField field, string name)
			: this(id, field, name, string.Empty, false)
		{
		}

		public SearchCondition(Guid id, ISearchField field, string name, string description)
			: this(id, field, name, description, false)
		{
		}

		public SearchCondition(Guid id, ISearchField field, bool required)
			: this(id, field, field.Name, string.Empty, required)
		{
		}

		public SearchCondition(Guid id, ISearchField field, string name, bool required)
			: this(id, field, name, string.Empty, required)
		{
		}

		public SearchCondition(Guid id, ISearchField field, string name, string description, bool required)
		{
			Utility.EnsureNotNull(field, "field");
			Utility.EnsureNotNull(name, "name");
			Utility.EnsureNotNull(description, "description");

			// Id, Name, Description and Field cannot change after this point; only Required and
			// Visible have setters.
			id_ = id;
			field_ = field;
			name_ = name;
			desc_ = description;
			required_ = required;
		}

		#endregion

		#region ISearchCondition Members

		/// <inheritdoc/>
		public Guid Id
		{
			get {return id_;}
		}

		/// <inheritdoc/>
		public string Name
		{
			get {return name_;}
		}
		
		/// <inheritdoc/>
		public string Description
		{
			get {return desc_;}
		}

		/// <inheritdoc/>
		public ISearchField Field
		{
			get {return field_;}
		}

		/// <inheritdoc/>
		public bool Required
		{
			get {return required_;}
			set {required_ = value;}
		}

		/// <inheritdoc/>
		public bool Visible
		{
			get {return visible_;}
			set {visible_ = value;}
		}

		#endregion

		#region Private Members

		private Guid		id_;
		private string		name_;
		private string		desc_;
		private ISearchField field_;
		private bool		required_;
		/// <summary>
		/// No constructor sets this, so a new condition starts not visible until Visible is
		/// assigned.
		/// </summary>
		private bool		visible_;
		#endregion
	}
}
