/*
 * Plugin grouping six repositories for content metadata: categories, topics, event descriptors,
 * event item descriptors, event item field descriptors and rules.
 */
namespace Velnelin.Core
{
    public interface IContentMetaDataRepository : IPlugin
    {
        ICategoryRepository Categories { get; }
        ITopicRepository Topics { get; }
        ITopicEventDescriptorRepository TopicEventDescriptors { get; }
        ITopicEventItemDescriptorRepository TopicEventItemDescriptors { get; }
        ITopicEventItemFieldDescriptorRepository TopicEventItemFieldDescriptors { get; }
        IRuleRepository Rules { get; }
    }
}
