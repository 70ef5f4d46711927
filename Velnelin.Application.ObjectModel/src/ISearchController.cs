/*
 * Search controller contract: Initialize sets the search type, titles, result rendering,
 * default-search and association modes, and the search result and contacts for association are
 * read back afterwards.
 */
using System;

using Velnelin.Core.Search;
using Velnelin.Core.Contacts;

namespace Velnelin.Application.ObjectModel
{
	public interface ISearchController : IController, ISupportDataItemSelection
	{
        void Initialize(Type searchType, string preferredTitle, bool renderResult, string preferredButtonTitle, bool defaultSearch, bool forAssociation);

        Type SearchType { get; }
        string Title { get; }
        ISearchResult SearchResult { get; }

        IContact[] ContactsForAssociation { get; }
	}
}
