#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/ITypedDataProvider.cs#3 $

namespace Velnelin.Core {
	// Typed data provider is basically a factory of data item objects.
	// depends on filter data provider may return none/some/all data
	// item objects.
	public interface ITypedDataProvider<ItemType, ItemCollectionType> : IDataProvider, IGenericDataProvider
		where ItemType : IDataItem
		where ItemCollectionType : IDataItemCollection
	{
		void Save(ItemType item);
		void Save(ItemCollectionType items);
		/// <summary>
		/// Depending on the filter the result may hold none, some or all of the items.
		/// </summary>
		ItemCollectionType Load(IDataFilter filter);
		/// <summary>
		/// Fills an existing collection instead of creating a new one.
		/// </summary>
		ItemCollectionType Load(IDataFilter filter, ItemCollectionType collectionToUpdate);
		void Delete(ItemType item);
	}
}
#endregion
