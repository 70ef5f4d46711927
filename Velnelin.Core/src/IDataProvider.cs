using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Stores and loads items of the single kind it reports in SupportedKind.
    /// </summary>
    public interface IDataProvider : IGenericDataProvider
    {
        /// <summary>
        /// Gets a collection detailing the type of property descriptors that must exist in a <see cref="IDataFilter"/>.
        /// </summary>
        IPropertyDescriptorCollection PropertyDescriptors { get; }

        /// <summary>
        /// Gets the type of <see cref="IDataItem"/> supported by the provider.
        /// </summary>
        DataItemKind SupportedKind { get; }

        /// <summary>
        /// Saves a specific instance of data.
        /// </summary>
        /// <param name="item">The data item which must be saved.</param>
        void Save(IDataItem item);

        /// <summary>
        /// Saves a set of instances of data.
        /// </summary>
        /// <param name="items">The items which must be saved</param>
        void Save(IDataItemCollection items);

        /// <summary>
        /// Loads data matching the given filter criterium.
        /// </summary>
        /// <param name="filter">The filter to be matched.</param>
        /// <returns>The matching items.</returns>
        IDataItemCollection Load(IDataFilter filter);

        /// <summary>
        /// Fills the given collection instead of creating a new one, so existing references see the
        /// loaded items.
        /// </summary>
        IDataItemCollection Load(IDataFilter filter, IDataItemCollection collectionToUpdate);

        /// <summary>
        /// Deletes a given <see cref="IDataItem"/>.
        /// </summary>
        /// <param name="item">The data to be deleted.</param>
        void Delete(IDataItem item);

        /// <summary>
        /// Deletes by the dataId
        /// </summary>
        /// <param name="item">The dataId to delete.</param>
        void DeleteById(Guid dataItemId);

        /// <summary>
        /// Refreshes an existing item, using the given filter as basis.
        /// </summary>
        /// <param name="item"></param>
        void Refresh(IDataItem item, IDataFilter filter);
   }
}
