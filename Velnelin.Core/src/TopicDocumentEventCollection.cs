/*
 * A typed collection of ITopicDocumentEvent items, adding no members.
 */
using System.Xml.Serialization;

namespace Velnelin.Core
{
  public class TopicDocumentEventCollection : TypedCollection<ITopicDocumentEvent>, ITopicDocumentEventCollection
  {
  }
}
