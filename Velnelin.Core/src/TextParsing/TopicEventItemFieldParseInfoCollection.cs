/*
 * A read-only collection of ITopicEventItemFieldParseInfo items.
 */
namespace Velnelin.Core.TextParsing {
    public sealed class TopicEventItemFieldParseInfoCollection : ReadOnlyCollectionImpl<ITopicEventItemFieldParseInfo>, ITopicEventItemFieldParseInfoCollection {
    }

}
