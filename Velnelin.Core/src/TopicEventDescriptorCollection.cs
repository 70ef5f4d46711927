/*
 * A sealed topic-event-descriptor collection whose behaviour comes entirely from
 * ReadOnlyCollectionImpl; its constructor adds nothing.
 */
namespace Velnelin.Core
{
  /// <summary>
  /// Represents a collection of <see cref="ITopicEventDescriptor"/> objects.
  /// </summary>
  /// <remarks>
  /// <note>This type of collection is always read-only and synchronized.</note>
  /// </remarks>
  public sealed class TopicEventDescriptorCollection
    : ReadOnlyCollectionImpl<ITopicEventDescriptor>, ITopicEventDescriptorCollection
  {
    public TopicEventDescriptorCollection()
    {
    }
  }
}
