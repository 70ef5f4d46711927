using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Documents loaded from or handed to a store, together with the filter used to fill them.
    /// </summary>
    public interface IDocumentCollection : ITypedCollection<IDocument>, IDataItemCollection
    {
        // Redeclared so that calls through this interface are not ambiguous between the
        // IDocument and IDataItem views.
        new int Count { get; }
        new bool Empty { get; }
        new IDocument this[int index] { get; set; }
        new void Clear();
        new IEnumerator<IDocument> GetEnumerator();
    }
}
