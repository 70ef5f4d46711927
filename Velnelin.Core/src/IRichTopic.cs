/*
 * Topic supporting XML import and export that adds rich dirty flags, event descriptors, events and
 * document events.
 */
namespace Velnelin.Core
{
    public interface IRichTopic : ITopic, Core.ISupportXmlImportExport
    {
        RichTopicDirtyFlags RichDirtyFlags { get; set; }

        ITopicEventDescriptorCollection EventDescriptors { get; }
        ITopicEventCollection Events { get; }
        ITopicDocumentEventCollection DocumentEvents { get; }
    }
}
