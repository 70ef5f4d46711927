using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Users loaded from a store, together with the filter used to fill them.
    /// </summary>
    public interface IUserCollection : ITypedCollection<IUser>, IDataItemCollection
    {
        // Redeclared so that calls through this interface are not ambiguous between the
        // IUser and IDataItem views.
        new int Count { get; }
        new bool Empty { get; }
        new IUser this[int index] { get; set; }
        new void Clear();
        new IEnumerator<IUser> GetEnumerator();
    }
}
