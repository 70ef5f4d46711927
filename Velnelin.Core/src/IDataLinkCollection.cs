using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Links loaded from or handed to a store, together with the filter used to fill them.
    /// </summary>
    public interface IDataLinkCollection : ITypedCollection<IDataLink>, IDataItemCollection
    {
        // Redeclared so that calls through this interface are not ambiguous between the
        // IDataLink and IDataItem views.
        new int Count { get; }
        new bool Empty { get; }
        new IDataLink this[int index] { get; set; }
        new void Clear();
        new IEnumerator<IDataLink> GetEnumerator();
    }
}
