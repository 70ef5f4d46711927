/*
 * Enumerable sequence with Count and an index getter, without setters.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public interface IReadOnlyCollection<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
    }
}
