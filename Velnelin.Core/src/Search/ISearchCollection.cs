using System.Collections.Generic;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// A collection of saved searches, also seen as a data item collection.
	/// </summary>
	/// <remarks>
	/// Count, Empty, the indexer and the enumerator are redeclared so that callers of this interface
	/// do not find them ambiguous between the two collection bases.
	/// </remarks>
	public interface ISearchCollection : ITypedCollection<ISearch>, IDataItemCollection
	{
		new int Count { get; }
		new bool Empty { get; }
		new ISearch this[int index] { get; set; }
		new IEnumerator<ISearch> GetEnumerator();
	}
}
