/*
 * Runs a search for one kind of item: asks for the conditions in the search dialog (or, for the
 * default search, takes every item of that kind), runs the search through the provider of the
 * template and, when asked, shows the result in a dialog of its own, where contacts picked for an
 * association are taken from the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	/// <summary>
	/// Holds the options given to Initialize and, after Execute, the result, the selected items and
	/// the contacts taken from them; Initialize comes first because Execute reads searchType_.
	/// </summary>
	internal sealed class SearchController : ControllerBase, ISearchController
	{
		public void Initialize(Type searchType, string preferredTitle, bool renderResult, string preferredButtonTitle, bool defaultSearch, bool forAssociation)
		{
			Utility.EnsureNotNull(searchType, "searchType");
			searchType_ = searchType;
			title_ = preferredTitle;
			renderResult_ = renderResult;
			buttonTitle_ = preferredButtonTitle;
			defaultSearch_ = defaultSearch;
			forAssociation_ = forAssociation;
		}

		public Type SearchType
		{
			get { return searchType_; }
		}

		public string Title
		{
			get { return title_; }
		}

		public ISearchResult SearchResult
		{
			get { return result_; }
		}

		public IContact[] ContactsForAssociation
		{
			// ToArray hands out a new array, so callers cannot change the list that Execute fills.
			get { return contacts_.ToArray(); }
		}

		public IDataItem[] SelectedDataItems
		{
			get { return selected_; }
		}

		public override bool Execute()
		{
			IPluginContext context = ConfigurationManager.Instance.PluginContext;
			ISearchTemplate template = null;
			// Uses the template of the first provider, in plugin order, that has one for the
			// search type; with none, Execute returns false before any dialog opens.
			foreach (ISearchProvider provider in context.AllPlugins<ISearchProvider>())
			{
				template = provider.GetTemplate(searchType_);
				if (template != null)
					break;
			}
			if (template == null)
				return false;

			// A null or empty preferred title falls back to the template's name, and this one
			// title names the search and both dialogs.
			string title = string.IsNullOrEmpty(title_) ? template.Name : title_;
			Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(template, title);
			if (!defaultSearch_)
			{
				ISearchView view = context.GetPlugin<IViewRepository>().CreateView<ISearchView>();
				view.Initialize(shell_);
				view.ShowAllCriteria = true;
				view.Search = search;
				using (Form dialog = Utility.CreateDialog(view.UserInterface, title, buttonTitle_))
				{
					// Cancelling returns before any search runs, so result_, selected_ and
					// contacts_ keep the values of any earlier run.
					if (dialog.ShowDialog(shell_ as IWin32Window) != DialogResult.OK)
						return false;
				}
				// The dialog's rows are written into the search only after OK.
				view.ApplyChanges();
			}

			result_ = template.Provider.Execute(search);
			// Starts with every found data item as the selection; it stays so when no result
			// dialog is shown.
			selected_ = Items(result_.FoundItems);
			if (renderResult_)
			{
				Control ui = null;
				foreach (ISearchResultRenderer renderer in context.AllPlugins<ISearchResultRenderer>())
				{
					// The first renderer whose SupportedTypes holds the exact search type is used;
					// if none does, no result dialog opens.
					if (Array.IndexOf(renderer.SupportedTypes, searchType_) >= 0)
					{
						ui = renderer.Render(result_);
						break;
					}
				}
				if (ui != null)
				{
					using (Form dialog = Utility.CreateDialog(ui, title, buttonTitle_))
					{
						// Cancelling here returns false after result_ and selected_ were already
						// set.
						if (dialog.ShowDialog(shell_ as IWin32Window) != DialogResult.OK)
							return false;
					}
					ISupportDataItemSelection selection = ui as ISupportDataItemSelection;
					// A result control that supports selection replaces the found items with the
					// items the user picked.
					if (selection != null)
						selected_ = selection.SelectedDataItems;
				}
			}

			// Cleared on every completed run, so the contacts stay empty unless forAssociation was
			// requested.
			contacts_.Clear();
			if (forAssociation_)
			{
				foreach (IDataItem item in selected_)
				{
					IContact contact = item as IContact;
					if (contact != null)
						contacts_.Add(contact);
				}
			}
			return true;
		}

		/// <summary>
		/// Keeps only IDataItem entries of an enumerable; for example, a list of two contacts and a
		/// null gives those two contacts, and a null or non-enumerable found object gives an empty
		/// array.
		/// </summary>
		private static IDataItem[] Items(object found)
		{
			List<IDataItem> items = new List<IDataItem>();
			System.Collections.IEnumerable all = found as System.Collections.IEnumerable;
			if (all != null)
			{
				foreach (object item in all)
				{
					IDataItem dataItem = item as IDataItem;
					if (dataItem != null)
						items.Add(dataItem);
				}
			}
			return items.ToArray();
		}

		private Type searchType_;
		private string title_;
		private bool renderResult_;
		private string buttonTitle_;
		private bool defaultSearch_;
		private bool forAssociation_;
		private ISearchResult result_;
		/// <summary>
		/// Starts as an empty array so SelectedDataItems is not null before Execute runs.
		/// </summary>
		private IDataItem[] selected_ = new IDataItem[0];
		private readonly List<IContact> contacts_ = new List<IContact>();
	}
}
