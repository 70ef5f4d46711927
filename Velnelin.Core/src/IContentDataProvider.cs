/*
 * Declares collection-level save, load, refresh, delete and move calls for categories, topics,
 * topic events, event items and rules, plus saved searches and item counts, as a generic data
 * provider plugin.
 */
using Velnelin.Core.Search;

namespace Velnelin.Core
{
    public interface IContentDataProvider : IGenericDataProvider
    {
        void __DeleteAll(TopicStuff what);
        void Save(ICategoryCollection categories);
        void Save(ITopicCollection topics);
        void Save(ITopicEventCollection events);
        void Save(ITopicEventItemCollection items);
        void Save(IRuleCollection rules);

        ICategoryCollection LoadCategories(IDataFilter filter);
        IRuleCollection LoadRules(IDataFilter filter);

        /// <summary>
        /// Refresh calls work on objects the caller already holds and return nothing, whereas the
        /// Load calls and Search hand back collections.
        /// </summary>
        void RefreshAllCategories(ICategoryCollection categories);
        void RefreshTopic(ITopic topic, IDataFilter filter);
        void Refresh(ICategoryCollection categories, IDataFilter filter);
        void Refresh(ITopicCollection topics, IDataFilter filter);
        void Refresh(ITopicEventCollection events, IDataFilter filter);
        void Refresh(ITopicEventItemCollection items, IDataFilter filter);

        void DeleteTopicEvents(IRichTopic topic, ITopicEventCollection events);
        void DeleteTopicEvents(IRichTopic topic, ITopicDocumentEventCollection events);
        void Delete(ICategory category);
        void Delete(ITopic topic);
        void Delete(IRule rule);

        void Move(ITopic topic, ICategory targetCategory);

        IItemCountContainer GetItemCounts();

        void Save(ISearch search);
        void Delete(ISearch search);
        ISearchCollection LoadSearches();
        /// <summary>
        /// Takes an ISearch but returns matching topics, while IMessageDataProvider.Search returns
        /// messages for the same input type.
        /// </summary>
        ITopicCollection Search(ISearch search);
    }
}
