/*
 * Adapts a collection of base type B so callers can use it as a collection of derived type D.
 * Every call is forwarded to the wrapped source, which holds all the state. Reads cast elements to
 * D, while writes need no cast because D converts to B. Change notifications from the source are
 * raised again with the wrapper as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Velnelin.Core
{
	public class BaseToDerivedCollectionWrapper<B, D> : ITypedCollection<D> 
		where D : B 
	{
		/// <summary>
		/// Set once in the constructor and holding every item, so changes made through the source
		/// directly show up here too.
		/// </summary>
		ITypedCollection<B> source_;
		public BaseToDerivedCollectionWrapper(ITypedCollection<B> source)
		{
			source_ = Utility.NotNull(source, "source");
			source_.CollectionChanged += new CollectionChangedEventHandler(source__CollectionChanged);
		}

		/// <summary>
		/// Synchronized makes the compiler-generated add and remove accessors of this event run
		/// under a lock on the instance.
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(  System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event CollectionChangedEventHandler CollectionChanged;

		private void source__CollectionChanged(object sender, CollectionChangedEventArgs e)
		{
			if ( CollectionChanged != null )
			{
				// The source's event arguments are passed on unchanged; only the sender is
				// replaced by the wrapper.
				CollectionChanged(this, e);
			}
		}

		#region ITypedCollection<D> Members

		bool ITypedCollection<D>.Empty
		{
			get { return source_.Empty; }
		}

		public bool Empty
		{
			get { return source_.Empty; }
		}

		#endregion

		#region IList<D> Members

		int IList<D>.IndexOf( D item )
		{
			return source_.IndexOf( item );
		}

		public int IndexOf( D item )
		{
			return source_.IndexOf( item );
		}

		void IList<D>.Insert( int index, D item )
		{
			source_.Insert( index, item );
		}

		public void Insert( int index, D item )
		{
			source_.Insert( index, item );
		}
		
		void IList<D>.RemoveAt( int index )
		{
			source_.RemoveAt( index );
		}

		public void RemoveAt( int index )
		{
			source_.RemoveAt( index );
		}

		D IList<D>.this[ int index ]
		{
			get
			{
				return (D)source_[index];
			}
			set
			{
				source_[index] = value;
			}
		}
		
		public D this[ int index ]
		{
			get
			{
				// A source element that is not a D, such as a plain B added to the source
				// directly, makes this cast throw InvalidCastException.
				return (D)source_[index];
			}
			set
			{
				source_[index] = value;
			}
		}
		#endregion

		#region ICollection<D> Members

		void ICollection<D>.Add( D item )
		{
			source_.Add( item );
		}

		public void Add( D item )
		{
			source_.Add( item );
		}
		
		void ITypedCollection<D>.AddRange( IEnumerable<D> collection )
		{
			foreach ( D d in collection )
			{
				source_.Add(d);
			}
		}

		void ITypedCollection<D>.BeginUpdate()
		{
			source_.BeginUpdate();
		}

		void ITypedCollection<D>.EndUpdate()
		{
			source_.EndUpdate();
		}
		
		public void AddRange( IEnumerable<D> collection )
		{
			// Each item goes through its own source_.Add in enumeration order, with no
			// BeginUpdate/EndUpdate around the batch.
			foreach ( D d in collection )
			{
				source_.Add(d);
			}
		}	
	
		void ICollection<D>.Clear()
		{
			source_.Clear();
		}

		public void Clear()
		{
			source_.Clear();
		}

		bool ICollection<D>.Contains( D item )
		{
			return source_.Contains( item );
		}

		public bool Contains( D item )
		{
			return source_.Contains( item );
		}

		void ICollection<D>.CopyTo( D[] array, int arrayIndex )
		{
			CopyTo( array, arrayIndex );
		}

		public void CopyTo( D[] array, int arrayIndex )
		{
			// Items come from the D-typed enumerator, and the index moves on once per item with no
			// bounds check. With arrayIndex 2 and three items, slots 2, 3 and 4 are written.
			foreach ( D d in this )
			{
				array[arrayIndex++] = d;
			}
		}

		int ICollection<D>.Count
		{
			get { return source_.Count; }
		}

		public int Count
		{
			get { return source_.Count; }
		}

		bool ICollection<D>.IsReadOnly
		{
			get { return false; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		bool ICollection<D>.Remove( D item )
		{
			return source_.Remove( item );
		}

		public bool Remove( D item )
		{
			return source_.Remove( item );
		}

		#endregion

		#region IEnumerable<D> Members

		IEnumerator<D> IEnumerable<D>.GetEnumerator()
		{
			return Utility.CreateBaseToDerivedEnumerator<B, D>( source_ );
		}

		public IEnumerator<D> GetEnumerator()
		{
			return Utility.CreateBaseToDerivedEnumerator<B, D>( source_ );
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic enumerator is the source's own, so its items are not cast to D.
			return source_.GetEnumerator();
		}

		#endregion
	}
}
