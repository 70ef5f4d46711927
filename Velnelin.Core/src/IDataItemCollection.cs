namespace Velnelin.Core
{
    /// <summary>
    /// Collection of stored items that remembers the filter used to fill it.
    /// </summary>
    public interface IDataItemCollection : ITypedCollection<IDataItem>
    {
        /// <summary>
        /// Fetches/Filters the items in the collection.
        /// </summary>
        IDataFilter Filter { get; set; }
    }
}
