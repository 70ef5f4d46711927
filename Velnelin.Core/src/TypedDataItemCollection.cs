namespace Velnelin.Core
{
	/// <summary>
	/// Represents a collection of <see cref="IDataItem"/> instances, which can be associated with a filter.
	/// </summary>
	/// <typeparam name="T">Data item type</typeparam>
	public class TypedDataItemCollection<T> : DerivedAndBaseCollection<T, IDataItem>, IDataItemCollection
		where T : IDataItem
	{
		/// <summary>
		/// Null by default; nothing here applies it, it is only stored for callers.
		/// </summary>
		private IDataFilter filter_;

		/// <summary>
		/// Gets or sets a filter associated with this collection. By default, the collection is not associated
		/// with any filter.
		/// </summary>
		IDataFilter IDataItemCollection.Filter
		{
			get { return this.filter_; }
			set { this.filter_ = value; }
		}
	}
}
