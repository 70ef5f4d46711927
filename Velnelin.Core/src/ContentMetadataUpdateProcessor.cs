/*
 * Runs in the inbound content producer stage over category, topic and rule content and copies what
 * it finds into the metadata repository plugin. Collections are unpacked item by item. Each
 * category brings its topics, and each rich topic brings its event descriptors, their item
 * descriptors, and their field descriptors and rules. Add replaces an entry held under the same
 * id, so seeing the same content again overwrites entries instead of duplicating them.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Keeps <see cref="ContentMetaDataRepository"/> up to date: each channel, topic and rule that is
    /// loaded or enters the bus is registered there with everything it holds.
    /// </summary>
    public sealed class ContentMetadataUpdateProcessor : ContentProcessorBase, IContentMetadataUpdateProcessor
    {
        public ContentMetadataUpdateProcessor()
            : base(new Guid("{0e5f3b7c-9a41-4c2d-b8e6-7f1a2d4c6e93}"), "Metadata Updater", "Registers channels, topics and rules as metadata.")
        {
        }

        public override ProcessingStage SupportedStages
        {
            // This is the only stage the processor declares, so the bus has no other stage to run
            // it in.
            get { return ProcessingStage.InboundContentProducer; }
        }

        public override bool Supports(IContentType contentType)
        {
            string type = contentType.Type;
            // Matches on the Type string alone with ordinal, case-sensitive equality; a rule
            // collection type is not among those accepted.
            return type == VelnelinContentTypes.Category.Type
                || type == VelnelinContentTypes.Categories.Type
                || type == VelnelinContentTypes.Topic.Type
                || type == VelnelinContentTypes.Topics.Type
                || type == VelnelinContentTypes.Rule.Type;
        }

        public override void Process(IContent content, IContentProcessorContext context)
        {
            // With no metadata repository plugin loaded, content passes through unregistered.
            ContentMetaDataRepository repository = Context.GetPlugin<ContentMetaDataRepository>();
            if (repository == null)
                return;

            // Collections are tested before single items, so content that is both a collection and
            // an item is handled as a collection, and the early return skips the single-item
            // branches.
            ICategoryCollection categories = content as ICategoryCollection;
            if (categories != null)
            {
                foreach (ICategory category in categories)
                    Register(repository, category);
                return;
            }
            ITopicCollection topics = content as ITopicCollection;
            if (topics != null)
            {
                foreach (ITopic topic in topics)
                    Register(repository, topic);
                return;
            }
            // A rule that arrives on its own is added directly; other rules enter only through the
            // item descriptors of rich topics.
            if (content is ICategory)
                Register(repository, (ICategory)content);
            else if (content is ITopic)
                Register(repository, (ITopic)content);
            else if (content is IRule)
                repository.RuleItems.Add((IRule)content);
        }

        static void Register(ContentMetaDataRepository repository, ICategory category)
        {
            // The category is added before its topics, so it is held even if adding a topic
            // throws.
            repository.CategoryItems.Add(category);
            foreach (ITopic topic in category.Topics)
                Register(repository, topic);
        }

        static void Register(ContentMetaDataRepository repository, ITopic topic)
        {
            // A topic that is not an IRichTopic registers only itself.
            repository.TopicItems.Add(topic);
            IRichTopic rich = topic as IRichTopic;
            if (rich == null)
                return;
            foreach (ITopicEventDescriptor descriptor in rich.EventDescriptors)
            {
                repository.EventDescriptorItems.Add(descriptor);
                foreach (ITopicEventItemDescriptor item in descriptor.ItemDescriptors)
                {
                    repository.ItemDescriptorItems.Add(item);
                    foreach (ITopicEventItemFieldDescriptor field in item.FieldDescriptors)
                        repository.FieldDescriptorItems.Add(field);
                    // Rules are keyed by DataId, so a rule shared by two item descriptors ends up
                    // as one entry.
                    foreach (IRule rule in item.Rules)
                        repository.RuleItems.Add(rule);
                }
            }
        }
    }
}
