/*
 * What a search found, with the folder under Search Filters that shows the search (null when the
 * search has none).
 */
using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	internal sealed class SearchResult : ISearchResult
	{
		public SearchResult(ISearch search, object foundItems)
		{
			search_ = search;
			foundItems_ = foundItems;
			folder_ = FindFolder(search);
		}

		public ISearch Search
		{
			get { return search_; }
		}

		public object FoundItems
		{
			get { return foundItems_; }
		}

		public IFolder SearchFolder
		{
			get { return folder_; }
		}

		/// <summary>
		/// The folder under Search Filters that carries the search's id.
		/// </summary>
		private static IFolder FindFolder(ISearch search)
		{
			IFolder parent = FolderManager.Instance.GetFolder(FolderKind.SearchFolders);
			if (parent == null)
				return null;
			foreach (IDataItem item in parent.Items)
			{
				IFolder folder = item as IFolder;
				if (folder != null && folder.DataId == search.Id)
					return folder;
			}
			return null;
		}

		private readonly ISearch search_;
		private readonly object foundItems_;
		private readonly IFolder folder_;
	}
}
