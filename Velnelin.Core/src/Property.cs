using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a <see cref="IProperty"/> that can be used with a <see cref="IPropertyCollection"/>. Property
	/// values are stored in a typed collection, which allows multiple value of the same property name.
	/// Any change to the values marks the property as dirty.
	/// </summary>
    [Serializable]
	public class Property : DataItem, IProperty
	{
		/// <summary>
		/// Invalid property index.
		/// </summary>
		public const Int32 InvalidPropertyIndex = -1;

		private string name_;
		private Int32 index_;
		private PropertyValues values_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Property name</param>
		public Property( string name )
			: base( DataItemKind.Property )
		{
			// A null name throws; the index starts as InvalidPropertyIndex (-1) until a caller
			// assigns a position.
			this.name_ = Utility.NotNull( name, "name" );
			this.index_ = Property.InvalidPropertyIndex;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Property name</param>
		/// <param name="value">Property value</param>
		public Property( string name, object value )
			: this( name )
		{
			// Adding through Values raises CollectionChanged, so a property built with a value
			// starts out Dirty.
			this.Values.Add( value );
		}

		/// <summary>
		/// Gets the name of the property.
		/// </summary>
		public string Name
		{
			get { return this.name_; }
		}

		/// <summary>
		/// Gets or sets an index value for the current property. In certain situations, many property values
		/// may need to be placed in a property collection in a well known order.
		/// </summary>
		public Int32 Index
		{
			get { return this.index_; }
			set { this.index_ = value; }
		}

		/// <summary>
		/// Gets all values associated with this property. The collection is created on first access.
		/// </summary>
		public IPropertyValues Values
		{
			get
			{
				if( this.values_ == null )
				{
					// The handler is attached once, when the list is created, so every later
					// change to the values marks this property Dirty.
					this.values_ = new PropertyValues();
					this.values_.CollectionChanged += new CollectionChangedEventHandler( OnValuesChanged );
				}
				return this.values_;
			}
		} // Values

		/// <summary>
		/// Marks the property as dirty whenever its values change.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnValuesChanged( object sender, CollectionChangedEventArgs e )
		{
			this.Dirty = true;
		}
	}
}
