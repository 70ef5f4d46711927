namespace Velnelin.Core.Search
{
	/// <summary>
	/// Service that provides mean for executing and accessing configured searches
	/// </summary>
	public interface ISearchManager
	{
		/// <summary>Search provider</summary>
		IContentDataProvider Provider { get; }

		/// <summary>
		/// Registers access to specified search
		/// </summary>
		/// <param name="search">Search</param>
		void Access(ISearch search);

		/// <summary>
		/// Removes specified search
		/// </summary>
		/// <param name="search">Search</param>
		void Remove(ISearch search);

		/// <summary>Holds a list of all available searches</summary>
		ISearchCollection Searches { get; }

		/// <summary>Compass search</summary>
		ISearch CompassSearch { get; }

		/// <summary>Quick search</summary>
		ISearch QuickSearch { get; }

		/// <summary>Contact search</summary>
		ISearch ContactsSearch { get; }

		/// <summary>Unread mail search</summary>
		ISearch UnreadMailSearch { get; }

		/// <summary>List of mail messages larger than one MB</summary>
		ISearch LargeMailSearch { get; }

		/// <summary>Gets a special folder that contains search results</summary>
		IFolder SearchFolder { get; }
	}
}
