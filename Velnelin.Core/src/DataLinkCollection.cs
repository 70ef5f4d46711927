namespace Velnelin.Core
{
	#region INamedDataItem

	#region DataLinkCollection
		
		/// <summary>
		/// Represents a collection of <see cref="IDataLink"/> items.
		/// </summary>
		public sealed class DataLinkCollection : TypedDataItemCollection<IDataLink>, IDataLinkCollection
		{
			/// <summary>
			/// Constructs a <see cref="DataLinkCollection"/>.
			/// </summary>
			public DataLinkCollection() : base()
			{
			}
		}

	#endregion

	#endregion
}
