/*
 * Groups six id-keyed repositories under one plugin: categories, topics, topic event descriptors,
 * item descriptors, field descriptors and rules. Each is built with this owner, so a removal can
 * cascade through its siblings. A category takes its topics with it, a topic its event
 * descriptors, and a descriptor its item descriptors. The public properties give the interface
 * views, and the internal ones give the concrete repositories that the metadata updater adds to.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// The channels, topics, event descriptors and rules the program knows, found by id. The
    /// metadata updater fills it from what is loaded and from what enters the content bus.
    /// </summary>
    public sealed class ContentMetaDataRepository : PluginBase, IContentMetaDataRepository
    {
        public ContentMetaDataRepository()
            : base(new Guid("{d1c3f0a4-6e2b-4f8e-8c1d-5b7a9e3f2c60}"), "Metadata", "Known channels, topics, event descriptors and rules.")
        {
            // Each repository only stores this owner here; the shown ones reach their siblings
            // through it in OnRemoved, after construction, so the order of these assignments does
            // not matter.
            categories_ = new CategoryRepository(this);
            topics_ = new TopicRepository(this);
            eventDescriptors_ = new TopicEventDescriptorRepository(this);
            itemDescriptors_ = new TopicEventItemDescriptorRepository(this);
            fieldDescriptors_ = new TopicEventItemFieldDescriptorRepository(this);
            rules_ = new RuleRepository(this);
        }

        public ICategoryRepository Categories { get { return categories_; } }
        public ITopicRepository Topics { get { return topics_; } }
        public ITopicEventDescriptorRepository TopicEventDescriptors { get { return eventDescriptors_; } }
        public ITopicEventItemDescriptorRepository TopicEventItemDescriptors { get { return itemDescriptors_; } }
        public ITopicEventItemFieldDescriptorRepository TopicEventItemFieldDescriptors { get { return fieldDescriptors_; } }
        public IRuleRepository Rules { get { return rules_; } }

        /// <summary>
        /// Concrete views for code in this assembly; the metadata updater calls Add on these, not
        /// on the interface views.
        /// </summary>
        internal CategoryRepository CategoryItems { get { return categories_; } }
        internal TopicRepository TopicItems { get { return topics_; } }
        internal TopicEventDescriptorRepository EventDescriptorItems { get { return eventDescriptors_; } }
        internal TopicEventItemDescriptorRepository ItemDescriptorItems { get { return itemDescriptors_; } }
        internal TopicEventItemFieldDescriptorRepository FieldDescriptorItems { get { return fieldDescriptors_; } }
        internal RuleRepository RuleItems { get { return rules_; } }

        readonly CategoryRepository categories_;
        readonly TopicRepository topics_;
        readonly TopicEventDescriptorRepository eventDescriptors_;
        readonly TopicEventItemDescriptorRepository itemDescriptors_;
        readonly TopicEventItemFieldDescriptorRepository fieldDescriptors_;
        readonly RuleRepository rules_;
    }

    public sealed class CategoryRepository : ContentRepositoryBase<ICategory>, ICategoryRepository
    {
        public CategoryRepository(IContentMetaDataRepository repository)
            : base(repository)
        {
        }

        public ICategory this[string categoryName]
        {
            get
            {
                // Linear scan over a snapshot of the categories, compared case-insensitively with
                // ordinal rules; if two names differ only in case, the one enumerated first is
                // returned, and null is returned when none matches.
                foreach (ICategory category in this)
                {
                    if (String.Equals(category.Name, categoryName, StringComparison.OrdinalIgnoreCase))
                        return category;
                }
                return null;
            }
        }

        public ICategory GoAway
        {
            // The fixed id is converted to the key form, so this is null until a category with
            // that id has been added.
            get { return GetById(Utility.IdToString(Category.GoAwayId)); }
        }

        /// <summary>
        /// A channel's topics go with it.
        /// </summary>
        protected override void OnRemoved(ICategory category)
        {
            // Goes through the Topics held by the removed category object, not through the stored
            // topics. Each removal runs TopicRepository.OnRemoved in turn, so event descriptors go
            // too, and ids that are no longer held are ignored.
            foreach (ITopic topic in category.Topics)
                Repository.Topics.RemoveById(Utility.IdToString(topic.DataId));
        }
    }

    public sealed class TopicRepository : ContentRepositoryBase<ITopic>, ITopicRepository
    {
        public TopicRepository(IContentMetaDataRepository repository)
            : base(repository)
        {
        }

        /// <summary>
        /// A topic's event descriptors go with it.
        /// </summary>
        protected override void OnRemoved(ITopic topic)
        {
            // Only topics that implement IRichTopic carry event descriptors; a plain topic has
            // nothing to cascade.
            IRichTopic rich = topic as IRichTopic;
            if (rich == null)
                return;
            foreach (ITopicEventDescriptor descriptor in rich.EventDescriptors)
                Repository.TopicEventDescriptors.RemoveById(Utility.IdToString(descriptor.DataId));
        }
    }

    public sealed class TopicEventDescriptorRepository : ContentRepositoryBase<ITopicEventDescriptor>, ITopicEventDescriptorRepository
    {
        public TopicEventDescriptorRepository(IContentMetaDataRepository repository)
            : base(repository)
        {
        }

        /// <summary>
        /// A descriptor's item descriptors go with it.
        /// </summary>
        protected override void OnRemoved(ITopicEventDescriptor descriptor)
        {
            // Each item descriptor is removed by its DataId through the owner, which runs that
            // repository's own OnRemoved.
            foreach (ITopicEventItemDescriptor item in descriptor.ItemDescriptors)
                Repository.TopicEventItemDescriptors.RemoveById(Utility.IdToString(item.DataId));
        }
    }
}
