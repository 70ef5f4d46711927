using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Messages loaded from or handed to a store, together with the filter used to fill them.
    /// </summary>
    public interface IMessageCollection : ITypedCollection<IMessage>, IDataItemCollection
    {
        // Redeclared so that calls through this interface are not ambiguous between the
        // IMessage and IDataItem views.
        new int Count { get; }
        new bool Empty { get; }
        new IMessage this[int index] { get; set; }
        new void Clear();
        new IEnumerator<IMessage> GetEnumerator();
    }
}
