/*
 * Shows the messages a search found in a mail view of their own (free style), titled with the
 * search's name and tied to the search's folder under Search Filters.
 */
using System;
using System.Windows.Forms;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	public sealed class EmailSearchResultRenderer : SearchResultRendererBase
	{
		public EmailSearchResultRenderer()
			: base(new Guid("{b5e07a3c-8d21-4f6b-9c4e-1a7d3f5b2e68}"), "EmailSearchResultRenderer", "Shows the e-mail messages a search found")
		{
			AddSupportedType(typeof(IMessage));
		}

		public override Control Render(ISearchResult result)
		{
			Utility.EnsureNotNull(result, "result");
			IMessageCollection messages = result.FoundItems as IMessageCollection;
			if (messages == null)
			{
				messages = new MessageCollection();
			}

			IMailView view = Context.GetPlugin<IViewRepository>().CreateView<IMailView>();
			view.Initialize(Context.Shell as IShell);
			view.Mode = MailViewMode.FreeStyle;
			view.PrepareView();
			view.Show(messages, result.Search.DisplayName, result.SearchFolder);
			return view.UserInterface;
		}
	}
}
