namespace Velnelin.Core
{
	/// <summary>
	/// Presents the items of a PropertyValues as IDataItem and holds an optional filter that starts
	/// out null.
	/// </summary>
	public sealed class DataItemCollectionWrapper :
		BaseToDerivedCollectionWrapper<object, IDataItem>,
		IDataItemCollection
	{
		IDataFilter filter_;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataItemCollectionWrapper"/> class
		/// based on the specified property values.
		/// </summary>
		/// <param name="values">The reference property values.</param>
		public DataItemCollectionWrapper(PropertyValues values):
			base(values)
		{
		}

		#region IDataItemCollection Members

		/// <summary>
		/// The filter is only stored here; nothing in this class applies it to the items.
		/// </summary>
		IDataFilter IDataItemCollection.Filter
		{
			get
			{
				return filter_;
			}
			set
			{
				filter_ = value;
			}
		}

		#endregion
	}
}
