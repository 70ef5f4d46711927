/*
 * Exposes category, topic, topic event, rule and saved search storage for the current user by
 * forwarding to the transactional persistence provider obtained in Initialize, which must run
 * before any storage call. Beyond forwarding, the delete and move methods keep the in-memory
 * object graph consistent. Deleting events also removes them from their topic. Deleting a category
 * or topic removes it from the content metadata repository, empties event lists and unlinks
 * contacts. Moving a topic is refused unless both sides are distinct and neither is still flagged
 * New.
 */
using System;

using Velnelin.Core;

using Velnelin.Core.Contacts;

namespace Velnelin.Providers.DataProviders
{
	public sealed class ContentDataProvider : PluginBase, IContentDataProvider
	{
		public ContentDataProvider() 
			: base(new Guid("{4a438a0b-d036-4eb0-93ab-5ee17651419f}"), 
				   "ContentDataProvider", "Content data provider")
		{
		}

		protected override void Initialize()
		{
			provider_ = Context.GetPlugin<ITransactionalPersistenceProvider>();
			repository_ = Context.GetPlugin<IContentMetaDataRepository>();
		}

		public Type[] SupportedTypes
		{
			get
			{
				return new Type[] 
				{ 
					typeof(ICategory), 
					typeof(ITopic), 
					typeof(ITopicEvent), 
					typeof(ITopicDocumentEvent), 
					typeof(ITopicEventItem), 
					typeof(IRule)
				};
			}
		}

		public void __DeleteAll(TopicStuff what)
		{
			provider_.__DeleteAllCategoryStuff(what);
		}

		public void Save(ICategoryCollection categories)
		{
			Utility.EnsureNotNull(categories, "categories");

			provider_.Save(Context.CurrentUser, categories);
		}

		public void Save(ITopicCollection topics)
		{
			Utility.EnsureNotNull(topics, "topics");

			provider_.Save(Context.CurrentUser, topics);
		}

		public void Save(ITopicEventCollection events)
		{
			Utility.EnsureNotNull(events, "events");

			provider_.Save(Context.CurrentUser, events);
		}

		public void Save(ITopicEventItemCollection items)
		{
			Utility.EnsureNotNull(items, "items");

			provider_.Save(Context.CurrentUser, items);
		}

		public void Save(IRuleCollection rules)
		{
			Utility.EnsureNotNull(rules, "rules");
			provider_.Save(Context.CurrentUser, rules);
		}

		/// <summary>
		/// The filter is not checked here or in the refresh methods; only the collections and items
		/// are.
		/// </summary>
		public ICategoryCollection LoadCategories(IDataFilter filter)
		{
			return provider_.LoadCategories(Context.CurrentUser, filter);
		}

		public IRuleCollection LoadRules(IDataFilter filter)
		{
			return provider_.LoadRules(Context.CurrentUser, filter);
		}

		public void RefreshAllCategories(ICategoryCollection categories)
		{
			Utility.EnsureNotNull(categories, "categories");
			provider_.RefreshAllCategories(categories);
		}

		public void RefreshTopic(ITopic topic, IDataFilter filter)
		{
			Utility.EnsureNotNull(topic, "topic");
			
			provider_.RefreshTopic(topic, filter);
		}

		public void Refresh(ICategoryCollection categories, IDataFilter filter)
		{
			Utility.EnsureNotNull(categories, "categories");
			provider_.Refresh(categories, filter);
		}

		public void Refresh(ITopicCollection topics, IDataFilter filter)
		{
			Utility.EnsureNotNull(topics, "topics");
			provider_.Refresh(topics, filter);
		}

		public void Refresh(ITopicEventCollection events, IDataFilter filter)
		{
			Utility.EnsureNotNull(events, "events");
			provider_.Refresh(events, filter);
		}

		public void Refresh(ITopicEventItemCollection items, IDataFilter filter)
		{
			Utility.EnsureNotNull(items, "items");
			provider_.Refresh(items, filter);
		}

		public void DeleteTopicEvents(IRichTopic topic, ITopicEventCollection events)
		{
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(events, "events");

			// An empty collection is a no-op and the provider is not called. Events are removed
			// from the topic only after the provider call returns, so a failed delete leaves the
			// topic's event list untouched.
			if(events.Empty == false)
			{
				provider_.DeleteTopicEvents(topic, events);

				foreach (ITopicEvent e in events)
				{
					topic.Events.Remove(e);
				}
			}

		}
	
		public void DeleteTopicEvents(IRichTopic topic, ITopicDocumentEventCollection events)
		{
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(events, "events");

			if (events.Empty == false)
			{
				provider_.DeleteTopicEvents(topic, events);

				foreach (ITopicDocumentEvent e in events)
				{
					topic.DocumentEvents.Remove(e);
				}
			}
		}

		public void Delete(ICategory category)
		{
			Utility.EnsureNotNull(category, "category");

			// The cleanup runs in finally, so the category leaves the repository and its topics
			// are detached even when the provider delete throws; the exception still propagates
			// afterwards.
			try
			{	
				provider_.Delete(category);
			}
			finally
			{
				IContentMetaDataRepository repository = Context.GetPlugin<IContentMetaDataRepository>();
				repository.Categories.RemoveById(Utility.IdToString(category.DataId));

				// A topic's event lists are emptied only when it is a RichTopic. Every topic is
				// unlinked from its contact, and a linked Contact also has its Tag cleared, before
				// the category's topic list is cleared.
				foreach (ITopic topic in category.Topics)
				{
					RichTopic richContent = topic as RichTopic;

					if(richContent != null)
					{
						richContent.Events.Clear();
						richContent.DocumentEvents.Clear();
					}

					Contact contact = topic.LinkedContact as Contact;
					if(contact != null)
					{
						contact.Tag = null;
					}

					topic.LinkedContact = null;
				}

				category.Topics.Clear();

				// The working set is trimmed last, after the references held by the category's
				// topics have been dropped.
				Context.Shell.TrimWorkingSet();
			}


		}

		public void Delete(ITopic topic)
		{
			Utility.EnsureNotNull(topic, "topic");

			try
			{
				provider_.Delete(topic);

			}
			finally
			{
				IContentMetaDataRepository repository = Context.GetPlugin<IContentMetaDataRepository>();
				repository.Topics.RemoveById(Utility.IdToString(topic.DataId));

				// Besides the repository entry, the topic is removed from its own category's list,
				// and its events and contact link are then cleared as in category deletion.
				topic.Category.Topics.Remove(topic);

				RichTopic richContent = topic as RichTopic;

				if(richContent != null)
				{
					richContent.Events.Clear();
					richContent.DocumentEvents.Clear();
				}

				Contact contact = topic.LinkedContact as Contact;
				if(contact != null)
				{
					contact.Tag = null;
				}

				topic.LinkedContact = null;
			}
		}

		public void Move(ITopic topic, ICategory targetCategory)
		{
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(targetCategory, "targetCategory");

			ICategory sourceCategory = topic.Category;

			// Each guard throws InvalidOperationException with no message. Sameness is checked by
			// reference and by DataId, so two different instances that both hold id A count as the
			// same category and are rejected.
			if (sourceCategory == null)
			{
				throw new InvalidOperationException();
			}

			if (sourceCategory == targetCategory || sourceCategory.DataId == targetCategory.DataId)
			{
				throw new InvalidOperationException();
			}

			// Items still carrying the New flag are refused, whether they are the topic or the
			// target category.
			if ((topic.Flags & DataItemFlags.New) != 0)
			{
				throw new InvalidOperationException();
			}

			if ((targetCategory.Flags & DataItemFlags.New) != 0)
			{
				throw new InvalidOperationException();
			} 

			provider_.Move(topic, targetCategory);
		}

		public IItemCountContainer GetItemCounts()
		{
			return provider_.GetContentItemCounts(Context.CurrentUser);
		}

		public void Save(Velnelin.Core.Search.ISearch search)
		{
			Utility.EnsureNotNull(search, "search");

			provider_.Save(Context.CurrentUser, search);
		}

		public void Delete(IRule rule)
		{
			Utility.EnsureNotNull(rule, "rule");

			// Rules are deleted by kind and id for the current user, whereas searches go through a
			// delete that takes the search object itself.
			provider_.DeleteById(Context.CurrentUser, DataItemKind.Rule, rule.DataId);
		}

		public void Delete(Velnelin.Core.Search.ISearch search)
		{
			Utility.EnsureNotNull(search, "search");

			provider_.Delete(search);
		}

		public Velnelin.Core.Search.ISearchCollection LoadSearches()
		{
			return provider_.LoadSearches(Context.CurrentUser);
		}

		public ITopicCollection Search(Velnelin.Core.Search.ISearch search)
		{
			Utility.EnsureNotNull(search, "search");

			return provider_.SearchTopicEvents(Context.CurrentUser, search);
		}

		private ITransactionalPersistenceProvider provider_;
		private IContentMetaDataRepository repository_;
	}
}
