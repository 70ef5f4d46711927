namespace Velnelin.Core
{
	/// <summary>
	/// Represents data item collection. Also serves as a helper in filtering items.
	/// </summary>
	public sealed class DataItemCollection : TypedCollection<IDataItem>, IDataItemCollection
	{
		/// <see cref="Velnelin.Core.IDataItemCollection"/>
		IDataFilter IDataItemCollection.Filter
		{
			// Stored as given; null is allowed and nothing here applies the filter.
			get { return filter_; }
			set { filter_ = value; }
		}//IDataItemCollection.Filter
		
		//--------------------------------------------------------------------
		public DataItemCollection()
		{
		}//ctor
		
		//--------------------------------------------------------------------
		// Private Members
		private IDataFilter filter_;
	}//class DataItemCollection
}//namespace Velnelin.Core
