/*
 * Keeps the user's searches. The saved searches are loaded once from the content data provider;
 * searches the program needs (Compass, Contacts, Unread Mail, Large Mail) are identified by fixed
 * ids and made on first use from the template of the search provider for their target type, then
 * saved with the others. The quick search is the one saved under the quick search's fixed id, if
 * any. Access adds a search and saves it when it asks to be saved; Remove drops it and deletes the
 * saved copy. Each held search is shown by a folder of its own under Search Filters.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core.Configuration;

namespace Velnelin.Core.Search
{
	public sealed class SearchManager : ISearchManager
	{
		private static readonly Guid CompassSearchId = new Guid("{c7f1c37f-405b-42fc-90e4-9610cb1a43f0}");
		private static readonly Guid ContactsSearchId = new Guid("{b8ac770a-0da6-49d6-b3c4-399d7e4450f2}");
		private static readonly Guid UnreadMailSearchId = new Guid("{2d3044c7-8621-40f8-a512-7f4ce9e5a89b}");
		private static readonly Guid LargeMailSearchId = new Guid("{93a3ae61-aabe-4f59-8bb7-b242eebb3334}");
		/// <summary>The id the quick search box gives its search.</summary>
		private static readonly Guid QuickSearchId = new Guid("{0d420655-8ed8-4b0b-8acc-bc2e6ffb3bd4}");

		/// <summary>Mail counts as large from this many bytes of attachments.</summary>
		private const int LargeMailSize = 100 * 1024;

		public SearchManager()
		{
		}

		public static ISearchManager Instance
		{
			get { return ThreadSafeSingletonImpl<SearchManager>.Instance; }
		}


		public IContentDataProvider Provider
		{
			get
			{
				if (provider_ == null)
				{
					provider_ = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentDataProvider>();
				}
				return provider_;
			}
		}

		public ISearchCollection Searches
		{
			get
			{
				lock (guard_)
				{
					if (searches_ == null)
					{
						ISearchCollection loaded = Provider.LoadSearches();
						searches_ = (loaded != null) ? loaded : new SearchCollection();
						foreach (ISearch search in Utility.Enumerate<ISearch>(searches_))
						{
							ShowInFolder(search);
						}
					}
					return searches_;
				}
			}
		}

		/// <summary>
		/// Adds the search if it is not held yet and saves it when it asks to be saved and has
		/// changes.
		/// </summary>
		public void Access(ISearch search)
		{
			Utility.EnsureNotNull(search, "search");
			lock (guard_)
			{
				ISearchCollection searches = Searches;
				if (Find(search.Id) == null)
				{
					searches.Add(search);
				}
				ShowInFolder(search);
				if (search.Save && ((search.Flags & DataItemFlags.New) != 0 || search.DirtyFlags != SearchDirtyFlags.None))
				{
					Provider.Save(search);
				}
			}
		}

		public void Remove(ISearch search)
		{
			Utility.EnsureNotNull(search, "search");
			lock (guard_)
			{
				ISearch held = Find(search.Id);
				if (held != null)
				{
					Searches.Remove(held);
				}
				IFolder folder = GetFolder(search);
				if (folder != null)
				{
					SearchFolder.Items.Remove(folder);
				}
				if ((search.Flags & DataItemFlags.New) == 0)
				{
					Provider.Delete(search);
				}
			}
		}

		public ISearch QuickSearch
		{
			get
			{
				lock (guard_)
				{
					return Find(QuickSearchId);
				}
			}
		}

		public ISearch CompassSearch
		{
			get { return GetSystemSearch(CompassSearchId, "Compass", typeof(ITopicEvent)); }
		}

		public ISearch ContactsSearch
		{
			get { return GetSystemSearch(ContactsSearchId, "Contacts", typeof(Velnelin.Core.Contacts.IContact)); }
		}

		public ISearch UnreadMailSearch
		{
			get { return GetSystemSearch(UnreadMailSearchId, "Unread Mail", typeof(IMessage)); }
		}

		public ISearch LargeMailSearch
		{
			get { return GetSystemSearch(LargeMailSearchId, "Large Mail", typeof(IMessage)); }
		}

		/// <summary>
		/// The folder under which searches are shown (Search Filters).
		/// </summary>
		public IFolder SearchFolder
		{
			get { return FolderManager.Instance.GetFolder(FolderKind.SearchFolders); }
		}


		/// <summary>
		/// The folder under Search Filters that shows the search, or null.
		/// </summary>
		private IFolder GetFolder(ISearch search)
		{
			IFolder parent = SearchFolder;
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

		/// <summary>
		/// Makes the folder that shows the search under Search Filters when there is none, and
		/// gives it the search's current name; the folder carries the search as its tag.
		/// </summary>
		private void ShowInFolder(ISearch search)
		{
			IFolder parent = SearchFolder;
			if (parent == null)
				return;
			IFolder folder = GetFolder(search);
			if (folder == null)
			{
				folder = new Folder(search.DisplayName, FolderKind.VirtualSearchFolder);
				folder.DataId = search.Id;
				parent.Items.Add(folder);
			}
			folder.Name = search.DisplayName;
			folder.Tag = search;
		}

		private ISearch Find(Guid id)
		{
			foreach (ISearch search in Utility.Enumerate<ISearch>(Searches))
			{
				if (search.Id == id)
					return search;
			}
			return null;
		}

		/// <summary>
		/// The held search with the id, or a new one made from the template for the target type and
		/// saved; null when no search provider offers such a template.
		/// </summary>
		private ISearch GetSystemSearch(Guid id, string displayName, Type targetType)
		{
			lock (guard_)
			{
				ISearch search = Find(id);
				if (search != null)
					return search;

				ISearchTemplate template = GetTemplate(targetType);
				if (template == null)
					return null;

				Search created = new Search(id, template, displayName, true);
				if (id == CompassSearchId)
				{
					// The Compass options change this period; it starts at the data's own default.
					SetCondition(created, TopicEventSearchFields.TimeDomain, delegate(ISearchCondition condition)
					{
						return new RelativeDateRangeSearchConditionData(condition, new SearchOptions(MatchType.Exact));
					});
				}
				else if (id == UnreadMailSearchId)
				{
					SetCondition(created, MessageSearchFields.IsUnread, delegate(ISearchCondition condition)
					{
						BooleanSearchConditionData data = new BooleanSearchConditionData(condition, new SearchOptions(MatchType.Exact));
						data.Boolean = true;
						return data;
					});
				}
				else if (id == LargeMailSearchId)
				{
					// The message search tests the attachment size only together with the
					// attachments condition, and both must hold.
					created.SearchFlags = SearchFlags.MatchAll;
					SetCondition(created, MessageSearchFields.HasAttachments, delegate(ISearchCondition condition)
					{
						BooleanSearchConditionData data = new BooleanSearchConditionData(condition, new SearchOptions(MatchType.Exact));
						data.Boolean = true;
						return data;
					});
					SetCondition(created, MessageSearchFields.AttachmentSize, delegate(ISearchCondition condition)
					{
						NumericSearchConditionData data = new NumericSearchConditionData(condition, new SearchOptions(MatchType.Greater));
						data.Number1 = LargeMailSize;
						return data;
					});
				}
				created.Save = true;
				Access(created);
				return created;
			}
		}

		private delegate ISearchConditionData ConditionDataFactory(ISearchCondition condition);

		private static void SetCondition(Search search, ISearchField field, ConditionDataFactory factory)
		{
			ISearchCondition condition = search.Template.Conditions.GetBySearchField(field);
			if (condition != null)
			{
				search.Data[condition] = factory(condition);
			}
		}

		/// <summary>
		/// The template of the first search provider with a target type the given type fits.
		/// </summary>
		private static ISearchTemplate GetTemplate(Type targetType)
		{
			foreach (ISearchProvider provider in ConfigurationManager.Instance.PluginContext.AllPlugins<ISearchProvider>())
			{
				foreach (Type type in provider.SupportedTypes)
				{
					if (type.IsAssignableFrom(targetType))
					{
						ISearchTemplate template = provider.GetTemplate(type);
						if (template != null)
							return template;
					}
				}
			}
			return null;
		}


		private IContentDataProvider provider_;
		private ISearchCollection searches_;
		private readonly object guard_ = new object();
	}
}
