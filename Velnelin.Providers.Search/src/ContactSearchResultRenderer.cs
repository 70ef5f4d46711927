/*
 * Shows the contacts a search found in a list view (ContactResultsView).
 */
using System;
using System.Windows.Forms;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	public sealed class ContactSearchResultRenderer : SearchResultRendererBase
	{
		public ContactSearchResultRenderer()
			: base(new Guid("{e9c4a215-6b3f-4d8e-a71c-5f2b8d0e4c37}"), "ContactSearchResultRenderer", "Shows the contacts a search found")
		{
			// Declares IContact as the item type this renderer handles.
			AddSupportedType(typeof(IContact));
		}

		public override Control Render(ISearchResult result)
		{
			Utility.EnsureNotNull(result, "result");
			ContactResultsView view = new ContactResultsView();
			view.Initialize(Context.Shell as IShell);
			// The found items pass through an as cast, so a result that is not an
			// IContactCollection reaches ShowContacts as null; the search's display name goes with
			// them.
			view.ShowContacts(result.Search.DisplayName, result.FoundItems as IContactCollection);
			return view;
		}
	}
}
