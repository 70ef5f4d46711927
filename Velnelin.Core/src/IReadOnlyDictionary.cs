/*
 * Read-only dictionary view: keys, values, indexer lookup, ContainsKey and TryGetValue, the
 * reading members of IDictionary without any mutating ones.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public interface IReadOnlyDictionary<TKey, TValue>
    {
        ICollection<TKey> Keys { get; }
        ICollection<TValue> Values { get; }

        TValue this[TKey key] { get; }

        bool ContainsKey(TKey key);
        bool TryGetValue(TKey key, out TValue value);
    }
}
