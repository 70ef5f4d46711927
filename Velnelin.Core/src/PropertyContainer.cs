using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Abstract base class that represents a container of properties, this class is used as the base class
	/// of the various different <see cref="IDataItem"/>'s to help realize their implementation.
	/// </summary>
	public abstract class PropertyContainer : DataItem, IPropertyContainer
	{
		private PropertyCollectionWrapper properties_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataKind">Data kind</param>
		protected PropertyContainer( DataItemKind dataKind )
			: base( dataKind )
		{
		}

		/// <summary>
		/// Gets an <see cref="IPropertyCollection"/> for the current <see cref="IPropertyContainer"/>. The container
		/// for all properties is defined by <see cref="IDataItem"/>.
		/// </summary>
		public IPropertyCollection Properties
		{
			get
			{
				// Created on first use so containers that never touch properties allocate nothing.
				if( this.properties_ == null )
					this.properties_ = new PropertyCollectionWrapper( this );

				return this.properties_;
			}
		}

		/// <summary>
		/// Determines whether the property exists within the property container.
		/// </summary>
		/// <param name="propertyName">Property name</param>
		/// <returns>Returns true if the property exists, false otherwise.</returns>
		public bool PropertyExists( string propertyName )
		{
			Utility.EnsureNotNull( propertyName, "propertyName" );

			IProperty dummy = null;
			// TryGetValue only looks up; unlike Access this never creates a property, so the Has*
			// checks in Message stay side-effect free.
			return this.Properties.TryGetValue( propertyName, out dummy );
		}

		/// <summary>
		/// Gets or sets an <see cref="IProperty"/> by name. If setting a property, null is not a valid value.
		/// If getting a property, it will first check whether it already exists in the collection of properties.
		/// If not, it attempts to create the property. If the property cannot be created, null is returned.
		/// </summary>
		public IProperty this[string propertyName]
		{
			get { return this.Access( propertyName ); }
			set
			{
				// Null names and null values are both rejected before storing.
				string propertyName_internal = Utility.NotNull( propertyName, "propertyName" );
				IProperty value_internal = Utility.NotNull( value, "value" );
				( this.Properties as System.Collections.Generic.IDictionary<string, IProperty> )[propertyName_internal] = value_internal;
			}
		}

		/// <summary>
		/// Determines whether the property exists in the properties collection. If it does not exist, attempts
		/// to create the property. If the property cannot be created, returns null.
		/// </summary>
		/// <param name="propertyName">Property name</param>
		/// <returns>Returns true if the property name is valid and exists or could be created, false otherwise.</returns>
		public IProperty Access( string propertyName )
		{
			string propertyName_internal = Utility.NotNull( propertyName, "propertyName" );
			IProperty p = null;

			// Lookup first, then on a miss the derived class may create the property; a created
			// property is stored so later calls return the same instance.
			if( !this.Properties.TryGetValue( propertyName_internal, out p ) )
			{
				p = this.CreatePropertyImpl( propertyName );
				// A null from CreatePropertyImpl is not cached, so an unknown name is retried on
				// every call and the indexer returns null.
				if( p != null )
					( this.Properties as System.Collections.Generic.IDictionary<string, IProperty> )[propertyName_internal] = p;
			}

			return p;
		}

		/// <summary>
		/// Allows derived classes to create properties for custom property names. For example, suppose
		/// a message by default had a property name such as "Date", which was of type <see cref="DateTime"/>.
		/// In the actual property collection such a property name may not exist, but rather "Timestamp" may exist.
		/// In this example, if a user tried to retrieve the value for "Date", no such property will be in the
		/// properties collection, and <see cref="Access(string)"/> will try to create a property, by delegating
		/// the actual creation process to this method. This method checks the value of the passed in
		/// property name to see if it is a special property name, which by default is "Date", at which
		/// point it will return a <see cref="DateTimeMessageHeader"/> set to <see cref="DateTimeMessageHeader.Date"/>
		/// initially, which will be a member variable of the message class. The <see cref="Message.DateSent"/>
		/// member variable of the <see cref="Message"/> class is updated in the <see cref="DateTimeMessageHeader.Date"/>
		/// setter, thus binding the new "date" property to the "Timestamp" property. This is particularly useful
		/// for message classes that historically have not been derived from <see cref="PropertyContainer"/>,
		/// and also whole-heartedly use properties for more performance gain.
		/// </summary>
		/// <param name="propertyName">Property name</param>
		/// <returns>Property</returns>
		protected virtual IProperty CreateProperty( string propertyName )
		{
			// The base container knows no names, so every miss returns null unless a derived class
			// overrides this.
			return null;
		}

		/// <summary>
		/// Implementation method which delegates creation to the <see cref="CreateProperty(string)"/> method.
		/// </summary>
		/// <param name="propertyName">Property name</param>
		/// <returns>Property</returns>
		internal IProperty CreatePropertyImpl( string propertyName )
		{
			return this.CreateProperty( propertyName );
		}
	}
}
