/*
 * Read-only enumerable collection exposing Count, an Empty flag and an integer indexer.
 */
using System.Collections.Generic;

namespace Velnelin.Core {
	public interface IBaseCollection<T> : IEnumerable<T> {
		bool Empty { get; }
		int Count { get; }
		T this[int index] { get; }
	}
}
