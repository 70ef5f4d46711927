using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Velnelin.Core
{
	/// <summary>
	/// Typed base for plugin data providers: the untyped IDataProvider members check that each
	/// argument converts to ItemType or ItemCollectionType, then forward to the abstract typed
	/// overloads that subclasses implement.
	/// </summary>
	public abstract class DataProviderBase<ItemType, ItemCollectionType> : PluginBase, 
			ITypedDataProvider<ItemType, ItemCollectionType>
		where ItemType: class, IDataItem
		where ItemCollectionType: class, IDataItemCollection
	{
		/// <summary>
		/// Set only in Initialize, so it stays null until the plugin has been initialized, and
		/// DeleteById needs it.
		/// </summary>
		private ITransactionalPersistenceProvider provider_;
		private PropertyDescriptorCollection descriptors_;
		private List<Type> supportedTypes_;
		private DataItemKind supportedKind_;

		/// <summary>
		/// Saves the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		public abstract void Save(ItemType item);

		/// <summary>
		/// Saves the specified items.
		/// </summary>
		/// <param name="items">The items.</param>
		public abstract void Save(ItemCollectionType items);
		
		/// <summary>
		/// Loads the specified filter.
		/// </summary>
		/// <param name="filter">The filter.</param>
		public abstract ItemCollectionType Load(
				IDataFilter filter);
		
		/// <summary>
		/// Loads the specified filter.
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <param name="collectionToUpdate">The collection to update.</param>
		public abstract ItemCollectionType Load(
				IDataFilter				filter, 
				ItemCollectionType		collectionToUpdate);

		/// <summary>
		/// Deletes the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		public abstract void Delete(ItemType item);
		
		/// <summary>
		/// Refreshes the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="filter">The filter.</param>
		public abstract void Refresh(ItemType item, IDataFilter filter);

		/// <summary>
		/// Initializes a new instance of the <see cref="DataProviderBase&lt;ItemType, ItemCollectionType&gt;"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		/// <param name="description">The description.</param>
		protected DataProviderBase(Guid id, string name, string description) 
				: base(id, name, description)
		{
			// Starts empty; subclasses fill it through Descriptors, and PropertyDescriptors hands
			// out this same instance.
			descriptors_		= new PropertyDescriptorCollection();
			supportedTypes_		= new List<Type>();
			// ItemType is always the first supported type; AddSupportedType can only append after
			// it.
			supportedTypes_.Add(typeof(ItemType));
			// Defaults to Internal; subclasses change it through the protected SupportedKind
			// setter, and DeleteById passes it to the persistence provider.
			supportedKind_		= DataItemKind.Internal;
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		protected override void Initialize()
		{
			// Resolved here, not in the constructor, because the plugin context is used only at
			// initialization.
			provider_ = Context.GetPlugin<ITransactionalPersistenceProvider>();
		}

		public IPropertyDescriptorCollection PropertyDescriptors 
		{ 
			get { return descriptors_; } 
		}

		// -------------------------------------------------------------
		// IDataProvider implementation
		// -------------------------------------------------------------
		void IDataProvider.Save(IDataItem item)
		{
			Utility.EnsureConvertible<ItemType>(item, "item");
			Save((ItemType)item);
		}

		void IDataProvider.Save(IDataItemCollection items)
		{
			// The argument name reported here is "item", even though the parameter is items.
			Utility.EnsureConvertible<ItemCollectionType>(items, "item");
			Save((ItemCollectionType)items);
		}

		IDataItemCollection IDataProvider.Load(IDataFilter filter)
		{
			return (IDataItemCollection)Load(filter);
		}

		IDataItemCollection IDataProvider.Load(
				IDataFilter				filter, 
				IDataItemCollection		collectionToUpdate)
		{
			// A null collection skips the check and is passed on as null, so the typed Load must
			// accept a null collectionToUpdate.
			if ( collectionToUpdate != null )
			{
				Utility.EnsureConvertible<
						ItemCollectionType>( collectionToUpdate, "collectionToUpdate" );
			}

			return (IDataItemCollection)Load(
				filter, 
				(ItemCollectionType)collectionToUpdate );
		}

		void IDataProvider.Delete(IDataItem item)
		{
			Utility.EnsureConvertible<ItemType>( item, "item" );
			Delete( (ItemType)item );
		}

		/// <summary>
		/// Deletes the by id.
		/// </summary>
		/// <param name="dataItemId">The data item id.</param>
		public void DeleteById( Guid dataItemId )
		{
			// Deletes through the persistence provider without building an item, scoped by the
			// current user and this provider's kind.
			Provider.DeleteById( Context.CurrentUser, supportedKind_, dataItemId );
		}

		/// <summary>
		/// Refreshes the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="filter">The filter.</param>
		public void Refresh(IDataItem item, IDataFilter filter)
		{
			// Unlike the untyped Save, Load and Delete, this overload also rejects a null filter.
			Utility.EnsureNotNull( filter, "filter" );
			Utility.EnsureConvertible<ItemType>( item, "item" );
			Refresh( (ItemType) item, filter );
		}

		public Type[] SupportedTypes 
		{ 
			// Returns a copy, so callers cannot change the internal list.
			get { return supportedTypes_.ToArray(); } 
		}

		/// <summary>
		/// Used to add additional supported types.
		/// </summary>
		/// <param name="type">Type to add.</param>
		protected void AddSupportedType(Type type)
		{
			// Only types convertible to IDataItem are accepted, so every entry stays a data item
			// type.
			Utility.EnsureConvertibleType<IDataItem>( type, "type" );
			supportedTypes_.Add( type );
		}

		public DataItemKind SupportedKind
		{
			get { return supportedKind_; }
			protected set { supportedKind_ = value; }
		}
 
		protected ITransactionalPersistenceProvider Provider
		{
			get { return provider_; }
		}
		 
		protected IPropertyDescriptorCollection Descriptors
		{
			get { return descriptors_; }
		}
		
		protected IPropertyDescriptor NewEditableDescriptor(string propertyName, Type type, string description)
		{
			// Editable descriptors are also always flagged Presentable.
			return new PropertyDescriptor(propertyName, type, description, PropertyDescriptorFlags.Editable | PropertyDescriptorFlags.Presentable);
		}
		 
		protected IPropertyDescriptor NewEditableDescriptor(string propertyName, Type type)
		{
			return NewEditableDescriptor(propertyName, type, GetPropertyDescription(propertyName));
		}
		 
		protected IPropertyDescriptor NewDescriptor(string propertyName, Type type, string description, bool visible)
		{
			return new PropertyDescriptor(propertyName, type, description, visible);
		}
		 
		protected IPropertyDescriptor NewDescriptor(string propertyName, Type type, string description)
		{
			return NewDescriptor(propertyName, type, description, true);
		}
		 
		protected IPropertyDescriptor NewDescriptor(string propertyName, Type type, bool visible)
		{
			return NewDescriptor(propertyName, type, GetPropertyDescription(propertyName), visible);
		}
		 
		/// <summary>
		/// Unlike the other overloads, this one uses the property name itself as the description
		/// and does not call GetPropertyDescription.
		/// </summary>
		protected IPropertyDescriptor NewDescriptor(string propertyName, Type type)
		{
			return NewDescriptor(propertyName, type, propertyName, true);
		}

		/// <summary>
		/// Override to give localized or friendlier descriptions; the default returns the name
		/// unchanged.
		/// </summary>
		protected virtual string GetPropertyDescription(string propertyName)
		{
			return propertyName;
		}
	}	// DataProviderBase

	public sealed class PropertyDescriptorCollection : TypedCollection<IPropertyDescriptor>, IPropertyDescriptorCollection
	{
		public PropertyDescriptorCollection() {}
	}	// PropertyDescriptorCollection
}
