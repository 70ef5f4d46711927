/*
 * A typed collection that also implements the read-only interface. Its explicit Count and indexer
 * forward to the inherited members, so both views show the same items.
 */
namespace Velnelin.Core
{
    public class ReadOnlyCollectionImpl < T > : TypedCollection < T >, IReadOnlyCollection < T >
    {
        public ReadOnlyCollectionImpl()
        {
        }

        public ReadOnlyCollectionImpl(int capacity)
            : base(capacity)
        {
        }

        int IReadOnlyCollection < T >.Count
        {
            get
            {
                return Count;
            }
        }

        T IReadOnlyCollection < T >.this[int index]
        {
            get
            {
                return this[index];
            }
        }
    }
}
