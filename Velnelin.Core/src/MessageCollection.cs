/*
 * A typed data item collection of messages with no members of its own.
 */
namespace Velnelin.Core
{
    public sealed class MessageCollection : TypedDataItemCollection<IMessage>, IMessageCollection
    {
        public MessageCollection()
        {
        }
    }
}
