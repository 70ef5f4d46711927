namespace Velnelin.Core
{
	/// <summary>
	/// Datalink name property.
	/// </summary>
	public sealed class DataLinkNameProperty : SimpleStringProperty, IDataLinkNameProperty
	{
		/// <summary>
		/// Starts with an empty name, not null.
		/// </summary>
		public DataLinkNameProperty()
			: this(string.Empty)
		{
		}// ctor

		public DataLinkNameProperty(string name)
			: base("datalink.name", name)
		{
		}// ctor

		#region IDataLinkNameProperty implementation

		/// <see cref="IDataLinkNameProperty"/>
		public string LinkName
		{
			// Reads and writes the underlying string property "datalink.name".
			get { return Value; }
			set { Value = value; }
		}//LinkName

		#endregion
	}//class DataLinkNameProperty
}//namespace Velnelin.Core
