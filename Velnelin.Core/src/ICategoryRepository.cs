using System.Collections.Generic;

namespace Velnelin.Core {
	/// <summary>
	/// Represents a repository of categories.
	/// </summary>
	public interface ICategoryRepository : IEnumerable<ICategory> {
		/// <summary>
		/// Gets a category by name. Categories are case insensitive.
		/// </summary>
		ICategory this[string categoryName] { get; }

		/// <summary>
		/// Returns a category identified by the specified ID.
		/// </summary>
		/// <param name="id">Category ID.</param>
		/// <returns>Category instance.</returns>
		ICategory GetById( string id );

		/// <summary>
		/// Removes a category identified by the specified ID.
		/// </summary>
		/// <param name="id">Category ID.</param>
		void RemoveById( string id );


		/// <summary>
		/// Returns a single category with no setter; which category it is depends on the
		/// implementation.
		/// </summary>
		ICategory GoAway { get; }
	}
}
