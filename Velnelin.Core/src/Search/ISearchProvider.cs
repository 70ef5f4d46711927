using System;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Search provider provides service that can search and match a particular content types
	/// </summary>
	public interface ISearchProvider : IPlugin
	{
		/// <summary>Supported content types</summary>
		System.Type[] SupportedTypes { get; }

		/// <summary>
		/// Gets a template associated with this type
		/// </summary>
		/// <param name="type">Content type</param>
		ISearchTemplate GetTemplate(System.Type type);

		/// <summary>
		/// Gets a template associated with this identifier
		/// </summary>
		/// <param name="id">Template identifier</param>
		ISearchTemplate GetTemplate(Guid id);

		/// <summary>
		/// Performs search
		/// </summary>
		/// <param name="search">Search</param>
		/// <returns>Search results</returns>
		ISearchResult Execute(ISearch search);

		/// <summary>
		/// Validates search
		/// </summary>
		/// <param name="search">Search</param>
		/// <returns>Empty violation if there is none</returns>
		ISearchViolationCollection Validate(ISearch search);
	}
}
