using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a data item, which is described by <see cref="IDataItem"/>. This class is the base class of
	/// message, property, attachment, etc...
	/// </summary>
	[Serializable]
	public abstract class DataItem : IDataItem
	{
		private DataItemKind dataKind_;
		private Guid dataId_;
		private DataItemFlags flags_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataKind">Data kind</param>
		protected DataItem( DataItemKind dataKind )
		{
			this.dataKind_ = dataKind;
			// Every new item gets a fresh identity and starts flagged as New; equality and hashing
			// rest on this id, not on contents.
			this.dataId_ = Guid.NewGuid();
			this.flags_ = DataItemFlags.New;
		}

		/// <summary>
		///		Two or more objects are considered equal if they have the same value,
		///	or if they refer to the same object instance. Returns true if the two
		///	objects have the same value or they reference the same object; false
		///	otherwise.
		/// </summary>
		public override bool Equals( object obj )
		{
			//means same instance
			if( Object.ReferenceEquals( this, obj ) )
				return true;

			if( obj == null )
				return false;

			if( !( obj is IDataItem ) )
				return false;

			// Any IDataItem with the same DataId counts as equal, even one of a different concrete
			// type or an independent copy holding different data.
			return ( this.dataId_ == ( (IDataItem) obj ).DataId );
		}

		/// <summary>
		///		Returns a hash code for the value of the object instance. This hash code
		///	may be used to determine if two object instances are identical.
		/// </summary>
		public override int GetHashCode()
		{
			// Changing DataId while the item sits in a hash-based set or dictionary makes it
			// unreachable there, because the hash follows the id.
			return this.dataId_.GetHashCode();
		}

		/// <summary>
		/// Gets what kind of data item this instance represents. This is used internally to speed up item creation/disposal.
		/// </summary>
		public DataItemKind DataKind
		{
			get { return this.dataKind_; }
		}

		/// <summary>
		/// Gets or sets a unique <see cref="Guid"/> for each data item object. Note that while multiple <see cref="IDataItem"/>'s with the same
		/// <see cref="Guid"/> may co-exist, because multiple instances of the same structure may exist independently (they only
		/// happen to contain the same data, but if one is changed, the other is not). Only one <see cref="IDataStore"/> may contain a
		/// <see cref="IDataItem"/> with the same <see cref="Guid"/> as <see cref="IDataItem"/>'s are owned by and registered with only one owner at
		/// any point of time, but they may be copied around to other hosts (e.g. other assemblies, applications). This 
		/// can become problematic when implementing sets. When copying data, if the <see cref="Guid"/> is copied, this is a specially
		/// crafted copy operation.
		/// </summary>
		public Guid DataId
		{
			get { return this.dataId_; }
			// Assigning an existing id makes this item compare equal to the other one; reserve it
			// for deliberate copy operations.
			set { this.dataId_ = value; }
		}

		/// <summary>
		/// Gets or sets flags for <see cref="IDataItem"/>. Possible values are <see cref="DataItemFlags"/>. When copying data,
		/// the flags are not copied unless it's a method specially crafted for copy operations (e.g. setting properties
		/// of another instance using Load).
		/// </summary>
		public DataItemFlags Flags
		{
			get { return this.flags_; }
			set { this.flags_ = value; }
		}

		/// <summary>
		/// Gets whether the current item is new based on <see cref="Flags"/>.
		/// </summary>
		public bool IsNew
		{
			get { return ( this.flags_ & DataItemFlags.New ) != 0; }
		}

		/// <summary>
		/// Gets whether the current item is partially loaded based on <see cref="Flags"/>.
		/// </summary>
		public bool IsPartiallyLoaded
		{
			get { return ( this.flags_ & DataItemFlags.Partial ) != 0; }
		}

		/// <summary>
		/// Gets or sets the dirty state of the current item based on <see cref="Flags"/>.
		/// </summary>
		public bool Dirty
		{
			get { return ( this.flags_ & DataItemFlags.Dirty ) != 0; }
			set
			{
				// Only the Dirty bit is touched; New and Partial keep their values.
				if( value )
					this.flags_ |= DataItemFlags.Dirty;
				else
					this.flags_ &= ~DataItemFlags.Dirty;
			}
		}
	}
}
