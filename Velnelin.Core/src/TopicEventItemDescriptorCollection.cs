/*
 * A read-only collection of ITopicEventItemDescriptor items, adding no members.
 */
namespace Velnelin.Core
{
  public sealed class TopicEventItemDescriptorCollection : ReadOnlyCollectionImpl<ITopicEventItemDescriptor>, ITopicEventItemDescriptorCollection
  {
  }
}
