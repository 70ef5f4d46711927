/*
 * Base class for search plugins: subclasses register the types they can search through
 * AddSupportedType and supply template lookup and execution. Validation here only checks for null
 * and reports no violations.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Provides a base implementation for a <see cref="ISearchProvider"/>.
	/// </summary>
	public abstract class SearchProviderBase : PluginBase, ISearchProvider
	{
		#region Constructors

		/// <summary>
		/// Constructs a <see cref="SearchProviderBase"/> with the specified id and name.
		/// </summary>
		protected SearchProviderBase(Guid id, string name) : this(id, name, string.Empty)
		{
		}

		/// <summary>
		/// Constructs a <see cref="SearchProviderBase"/> with the specified id, name.
		/// and description.
		/// </summary>
		protected SearchProviderBase(Guid id, string name, string description) : base(id, name, description)
		{
			// default properties
			types_ = new List<Type>();
		}

		#endregion

		#region ISearchProvider Implementation

		/// <summary>
		/// Gets the supported types.
		/// </summary>
		public virtual Type[] SupportedTypes
		{
			// ToArray returns a new array each time, so callers cannot change the registered list
			// through it.
			get { return types_.ToArray(); }
		}

		/// <summary>
		/// Gets the template with the specified type.
		/// </summary>
		public abstract ISearchTemplate GetTemplate(Type type);

		/// <summary>
		/// Gets the template with the id.
		/// </summary>
		public abstract ISearchTemplate GetTemplate(Guid id);

		/// <summary>
		/// Executes the supplied <see cref="ISearch"/>.
		/// </summary>
		public abstract ISearchResult Execute(ISearch search);

		/// <summary>
		/// Validates the specified <see cref="ISearch"/>.
		/// </summary>
		public ISearchViolationCollection Validate(ISearch search)
		{
			Utility.EnsureNotNull(search, "search");

			// Apart from the null check, the search is not inspected; a newly created violation
			// collection is returned every time.
			return new SearchViolationCollection();
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Adds a supported type to the collection.
		/// </summary>
		protected void AddSupportedType(Type type)
		{
			Utility.EnsureNotNull(type, "type");
			// Duplicates are not filtered, and types keep the order in which they were added.
			types_.Add(type);
		}

		#endregion

		#region Private Data Members

		private List<Type> types_;

		#endregion
	}
}
