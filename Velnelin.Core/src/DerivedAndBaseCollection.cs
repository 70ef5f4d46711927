using System;
using System.Collections;
using System.Collections.Generic;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents this collention used for base and derived types
	/// </summary>
	/// <typeparam name="D">Derived type</typeparam>
	/// <typeparam name="B">Bae type</typeparam>
	public class DerivedAndBaseCollection<D, B> : TypedCollection<D>, ITypedCollection<B>
		where D : B
	{
		/// <summary>
		/// Gets whether the collection is empty or not.
		/// </summary>
		bool ITypedCollection<B>.Empty
		{
			get { return this.Empty; }
		}

		/// <summary>
		/// Gets the index of the element passed as <see langword="B"/>.
		/// </summary>
		/// <param name="item">Element</param>
		/// <returns>Index</returns>
		int IList<B>.IndexOf( B item )
		{
			// Casts each base item to D; an item of another derived type throws
			// InvalidCastException.
			return this.IndexOf( (D)(object)item );
		}

		/// <summary>
		/// Inserts an element at at the specified index.
		/// </summary>
		/// <param name="index">Index of new element</param>
		/// <param name="item">Element to insert</param>
		void IList<B>.Insert( int index, B item )
		{
			this.Insert( index, (D)(object)item );
		}

		/// <summary>
		/// Removes an element at the specified index.
		/// </summary>
		/// <param name="index">Item to remove</param>
		void IList<B>.RemoveAt( int index )
		{
			this.RemoveAt( index );
		}

		/// <summary>
		/// Gets the element at the specified index
		/// </summary>
		B IList<B>.this[int index]
		{
			get { return (B)(object)this[index]; }
			set { this[index] = (D)(object)value; }
		}

		/// <summary>
		/// Adds an element to this collection.
		/// </summary>
		/// <param name="item">Element to add</param>
		void ICollection<B>.Add( B item )
		{
			this.Add( (D)(object)item );
		}

		/// <summary>
		/// Adds multiple items, one at a time.
		/// </summary>
		/// <param name="collection">Collection of items.</param>
		void ITypedCollection<B>.AddRange( IEnumerable<B> collection )
		{
			foreach( B item in collection )
			{
				D derivedItem = (D)(object)item;
				this.Add( derivedItem );
			}
		}

		/// <summary>
		/// Clears this collection.
		/// </summary>
		void ICollection<B>.Clear()
		{
			this.Clear();
		}

		/// <summary>
		/// Determines whether this collection has an element.
		/// </summary>
		/// <param name="item">Element to check</param>
		/// <returns>Presence indicator</returns>
		bool ICollection<B>.Contains( B item )
		{
			return this.Contains( (D)(object)item );
		}

		/// <summary>
		/// Copies a segment of this collection to an array buffer.
		/// </summary>
		/// <param name="array">The destination array</param>
		/// <param name="arrayIndex">Index to place copied values</param>
		void ICollection<B>.CopyTo( B[] array, int arrayIndex )
		{
			// The temporary array matches the destination length so the copy lands at the same
			// offsets, and only the Count slots from arrayIndex on are written back.
			D[] temporaryArray = new D[array.Length];
			this.CopyTo( temporaryArray, arrayIndex );
			for( int i = arrayIndex; i < arrayIndex + this.Count; i++ )
				array[i] = (B)(object)temporaryArray[i];
		}

		/// <summary>
		/// Gets the element count contained in this collection.
		/// </summary>
		int ICollection<B>.Count
		{
			get { return this.Count; }
		}
		
		/// <summary>
		/// Indicates whether the collection is considered read-only or not.
		/// </summary>
		bool ICollection<B>.IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Removes the specified element from this collection.
		/// </summary>
		/// <param name="item">Element to remove</param>
		/// <returns>Result if we could locate the element</returns>
		bool ICollection<B>.Remove( B item )
		{
			return this.Remove( (D)(object)item );
		}

		/// <summary>
		/// Gets an enumerator to the underlying collection.
		/// </summary>
		/// <returns>Enumerator</returns>
		IEnumerator<B> IEnumerable<B>.GetEnumerator()
		{
			// Lets the collection be walked as B items without copying it.
			return Utility.CreateDerivedToBaseEnumerator<D, B>( this );
		}

		/// <summary>
		/// Gets an enumerator to the underlying collection.
		/// </summary>
		/// <returns>Enumerator</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
