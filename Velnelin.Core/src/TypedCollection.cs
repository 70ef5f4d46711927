using System;
using System.Collections.Generic;
using System.Collections;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a typed collection. For example, a typed collection of strings, chars or integers. Instances of the <see cref="TypedCollection{T}"/>
	/// class implement <see cref="ITypedCollection{T}"/>, which can be used from client code meta-programmed to employ a common data model.
	/// </summary>
	/// <typeparam name="T">Element type</typeparam>
	[Serializable]
	public class TypedCollection<T> : ITypedCollection<T>
	{
		private int update_count_;
		private volatile bool changed_;

		[NonSerialized]
		private CollectionChangedEventHandler ChangedInternal;

		private List<T> collection_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="capacity">Initial element capacity</param>
		public TypedCollection( int capacity )
		{
			this.collection_ = new List<T>( capacity );
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TypedCollection()
		{
			this.collection_ = new List<T>();
		}

		/// <summary>
		/// Indicates the start of a bulk update. It is recommended to use this method if you wish to do any
		/// update operation on more than one item inside the collection.
		/// </summary>
		public void BeginUpdate()
		{
			lock( this )
			{
				// Calls nest; only the EndUpdate that brings the count back to zero may raise a
				// notification.
				++this.update_count_;
			}
		}

		/// <summary>
		/// Indicates the end of a bulk update. It is recommended to use this method if you wish to do any
		/// update operation on more than one item inside the collection.
		/// </summary>
		public void EndUpdate()
		{
			var refresh = false;

			lock( this )
			{
                // Inner EndUpdate calls return here. Resetting to zero also corrects a count
                // driven negative by an unmatched EndUpdate.
                if (--this.update_count_ > 0)
					return;

				this.update_count_ = 0;

				if( this.changed_ )
				{
					refresh = true;
					this.changed_ = false;
				}
			}

			// The refresh is raised outside the lock so handlers cannot deadlock against other
			// collection calls; several batched changes collapse into one Refresh with a null
			// element.
			if( refresh )
				this.OnChanged( CollectionChangedAction.Refresh, null );
		}

        /// <summary>
        /// Derived classes should override this to perform any special operations they see fit when the collection
        /// changes. While a bulk update is in progress, the change is only recorded and a single refresh
        /// notification is raised by <see cref="EndUpdate"/>.
        /// </summary>
        /// <param name="action">The <see cref="CollectionChangedAction"/> that describes how this element in question.</param>
        /// <param name="element">Element that was changed</param>
        protected virtual void OnChanged( CollectionChangedAction action, object element )
		{
			lock( this )
			{
				// During a bulk update the change is only recorded; the action and element are
				// lost and replaced by the later Refresh.
				if( this.update_count_ > 0 )
				{
					this.changed_ = true;
					return;
				}
			}

			// The handler list is read once, so a handler removed by another thread cannot empty
			// it between the check and the call; handlers run on the calling thread.
			CollectionChangedEventHandler handler = this.ChangedInternal;
			if( handler != null )
				handler( this, new CollectionChangedEventArgs( action, element ) );
		}

		/// <summary>
		/// Gets whether the collection empty or not. This is exactly the same as invoking '<see cref="ITypedCollection{T}.Count"/>' to
		/// make sure it is equal to zero.
		/// </summary>
		public bool Empty
		{
			get { return this.collection_.Count == 0; }
		}

		/// <summary>
		/// Adds multiple items, one at a time.
		/// </summary>
		/// <param name="collection">Collection of items.</param>
		public void AddRange( IEnumerable<T> collection )
		{
			foreach( T item in collection )
				this.Add( item );
		}

		/// <summary>
		/// Invoked whenever an item is added to, removed from, or even if the entire collection is cleared.
		/// </summary>
		public event CollectionChangedEventHandler CollectionChanged
		{
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add { this.ChangedInternal += value; }
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove { this.ChangedInternal -= value; }
		}

		/// <summary>
		/// Gets the index of the element passed as <see langword="T"/>.
		/// </summary>
		/// <param name="item">Element</param>
		/// <returns>Index</returns>
		public int IndexOf( T item )
		{
			return this.collection_.IndexOf( item );
		}

		/// <summary>
		/// Inserts an element at at the specified index.
		/// </summary>
		/// <param name="index">Index of new element</param>
		/// <param name="item">Element to insert</param>
		public void Insert( int index, T item )
		{
			this.collection_.Insert( index, item );
			this.OnChanged( CollectionChangedAction.Add, item );
		}

		/// <summary>
		/// Removes an element at the specified index.
		/// </summary>
		/// <param name="index">Item to remove</param>
		public void RemoveAt( int index )
		{
			// If the index is invalid the lookup fails quietly, and RemoveAt on the next line then
			// throws ArgumentOutOfRangeException.
			T item = default( T );
            try
            {
                item = this.collection_[index];
            } catch (Exception ex) { }
			this.collection_.RemoveAt( index );
			this.OnChanged( CollectionChangedAction.Remove, item );
		}

		/// <summary>
		/// Gets the element at the specified index
		/// </summary>
		public T this[int index]
		{
			get { return this.collection_[index]; }
			set
			{
				// A replacement is reported as Remove of the old value followed by Add of the new
				// one, so listeners see two events.
				T old = this.collection_[index];
				this.OnChanged( CollectionChangedAction.Remove, old );
				this.collection_[index] = value;
				this.OnChanged( CollectionChangedAction.Add, value );
			}
		}

		/// <summary>
		/// Adds an element to this collection.
		/// </summary>
		/// <param name="item">Element to add</param>
		[System.Diagnostics.DebuggerStepThrough]
		public void Add( T item )
		{
			this.collection_.Add( item );
			this.OnChanged( CollectionChangedAction.Add, item );
		}

		/// <summary>
		/// Clears this collection.
		/// </summary>
		public void Clear()
		{
			// BeforeRefresh lets listeners act while the items are still present; Refresh follows
			// after they are gone.
			this.OnChanged( CollectionChangedAction.BeforeRefresh, null );
			this.collection_.Clear();
			this.OnChanged( CollectionChangedAction.Refresh, null );
		}

		/// <summary>
		/// Determines whether this collection has an element.
		/// </summary>
		/// <param name="item">Element to check</param>
		/// <returns>Presence indicator</returns>
		public bool Contains( T item )
		{
			return this.collection_.Contains( item );
		}

		/// <summary>
		/// Copies a segment of this collection to an array buffer.
		/// </summary>
		/// <param name="array">The destination array</param>
		/// <param name="arrayIndex">Index to place copied values</param>
		public void CopyTo( T[] array, int arrayIndex )
		{
			this.collection_.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Gets the element count contained in this collection.
		/// </summary>
		public int Count
		{
			get { return this.collection_.Count; }
		}

		/// <summary>
		/// Indicates whether the collection is considered read-only or not.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Removes the specified element from this collection.
		/// </summary>
		/// <param name="item">Element to remove</param>
		/// <returns>Result if we could locate the element</returns>
		public bool Remove( T item )
		{
			// Only a successful removal raises a change event.
			bool removed = this.collection_.Remove( item );
		    if (removed)
		        this.OnChanged(CollectionChangedAction.Remove, item);

			return removed;
		}

		/// <summary>
		/// Gets an enumerator to the underlying collection.
		/// </summary>
		/// <returns>Enumerator</returns>
		public IEnumerator<T> GetEnumerator()
		{
            // Enumerates the live list, so changing the collection during enumeration throws.
            return this.collection_.GetEnumerator();
		}

		/// <summary>
		/// Gets an enumerator to the underlying collection.
		/// </summary>
		/// <returns>Enumerator</returns>
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
            return this.collection_.GetEnumerator();
		}
	}
}
