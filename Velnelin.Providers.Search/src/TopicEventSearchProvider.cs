/*
 * Searches topic events (the Compass). Its template offers the time domain and the topics; the
 * persistence provider runs the search (IContentDataProvider.Search), which takes the template's
 * second condition for the topics, so the order of the conditions is kept.
 */
using System;

using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	public sealed class TopicEventSearchProvider : SearchProviderBase
	{
		public TopicEventSearchProvider()
			: base(new Guid("{d27f4b83-6c0e-4a95-8f1d-2b7e9c3a5d06}"), "TopicEventSearchProvider", "Searches topic events")
		{
			AddSupportedType(typeof(ITopicEvent));

			template_ = new SearchTemplate(this, TemplateId, typeof(ITopicEvent), "Topic events",
				"New topic event search", "Finds the events of topics within a period");
			template_.AddCondition("{7c1e3a95-2d4b-4f86-a0e7-9b5d1c3f8e01}", TopicEventSearchFields.TimeDomain, "Period", true);
			template_.AddCondition("{7c1e3a95-2d4b-4f86-a0e7-9b5d1c3f8e02}", TopicEventSearchFields.Topics, "Topics", true);
		}

		public override ISearchTemplate GetTemplate(Type type)
		{
			return (type == typeof(ITopicEvent)) ? template_ : null;
		}

		public override ISearchTemplate GetTemplate(Guid id)
		{
			return (id == TemplateId) ? template_ : null;
		}

		/// <summary>
		/// The topics with the events found, as an ITopicCollection.
		/// </summary>
		public override ISearchResult Execute(ISearch search)
		{
			Utility.EnsureNotNull(search, "search");
			IContentDataProvider content = Context.GetPlugin<IContentDataProvider>();
			return new SearchResult(search, content.Search(search));
		}

		private static readonly Guid TemplateId = new Guid("{48b6d1f0-3a7c-4e29-9d5b-6f2e8a0c4b19}");

		private readonly SearchTemplate template_;
	}
}
