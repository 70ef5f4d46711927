/*
 * A thin wrapper whose members all forward to one inner Dictionary, including the indexer setter,
 * Add and Remove, which change its contents. Keys and Values expose the inner dictionary's own
 * collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Velnelin.Core
{
  /// <remarks>
  /// <para>
  /// The <see cref="ReadOnlyDictionary{TKey, TValue}"/> class implements a dictionary
  /// whose indexer setter replaces the value of a dictionary element if the key already 
  /// exists.
  /// </para>
  /// </remarks>
  public class ReadOnlyDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
  {
    public ReadOnlyDictionary() {
      // The inner dictionary uses the default equality comparer for TKey, so a null key makes
      // lookups and additions throw ArgumentNullException.
      impl_ = new Dictionary<TKey, TValue>();
    }

    public System.Collections.Generic.ICollection<TKey> Keys {
      get {
        // These are live views: keys added or removed later show up in them, and changing the
        // dictionary while enumerating them throws.
        return impl_.Keys;
      }
    }

    public System.Collections.Generic.ICollection<TValue> Values {
      get {
        return impl_.Values;
      }
    }

    ///<summary>
    ///Object indexer implementation.  Assigning a new value overrides an existing 
    ///value of the element's value. Getting a value that does not exist throws a
    ///<see cref="KeyNotFoundException"/> exception.
    ///</summary>
    public TValue this[TKey key] {
      get {
        return impl_[key];
      }
      set {
        impl_[key] = value;
      }
    }

    public bool ContainsKey(TKey key) {
      return impl_.ContainsKey(key);
    }

    public bool TryGetValue(TKey key, out TValue value) {
      return impl_.TryGetValue(key, out value);
    }

    ///<summary>
    ///Adds an element to the collection. Throws
    ///<see cref="ArgumentException"/> exception if an element with the same
    /// key exists. To override an existing element with the new value, use the
    ///object indexer setter.
    ///</summary>
    public void Add(TKey key, TValue value) {
      impl_.Add(key, value);
    }

    /// <summary>
    /// This returns false, without throwing, when the key is absent.
    /// </summary>
    public bool Remove(TKey key) {
      return impl_.Remove(key);
    }

    private Dictionary<TKey, TValue> impl_;
  }
}
