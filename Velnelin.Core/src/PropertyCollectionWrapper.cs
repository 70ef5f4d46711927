/*
 * Implements a property collection as a string-keyed dictionary tied to a PropertyContainer, which
 * supplies properties for names that are read but not yet stored. Other members work directly on
 * the inner dictionary. TryGetValue and ContainsKey never consult the container, so they report
 * only entries already stored or created by the indexer.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{

/// <summary>
/// Dictionary of properties keyed by name; the indexer getter creates and stores a missing entry,
/// so reading by key grows the collection, and returns null only when the container creates no property for it.
/// </summary>
public sealed class PropertyCollectionWrapper : IPropertyCollection
{
	public PropertyCollectionWrapper(PropertyContainer container)
	{
		// The container is required and fixed for the wrapper's lifetime.
		container_ = Utility.NotNull(container, "container");
		items_ = new Dictionary<string, IProperty>();
	}

	public void Add(IProperty property)
	{
		// Keys the entry by the property's own Name; Dictionary.Add throws ArgumentException if
		// that name is already present.
		Add(property.Name, property);
	}

	#region IDictionary<string,IProperty> Members

	/// <inheritdoc/>
	public void Add(string key, IProperty value)
	{
		items_.Add(key, value);
	}

	/// <inheritdoc/>		
	public bool ContainsKey(string key)
	{
		return items_.ContainsKey(key);
	}

	/// <inheritdoc/>
	public ICollection<string> Keys
	{
		get {return items_.Keys;}
	}
		
	/// <inheritdoc/>
	public bool Remove(string key)
	{
		return items_.Remove(key);
	}

	/// <inheritdoc/>
	public bool TryGetValue(string key, out IProperty value)
	{
		// Unlike the indexer, a miss here returns false without creating a property.
		return items_.TryGetValue(key, out value); 
	}

	/// <inheritdoc/>
	public ICollection<IProperty> Values
	{
		get {return items_.Values;}
	}

	/// <inheritdoc/>
	public IProperty this[string key]
	{
		get
		{
			IProperty property = null;
			if (items_.TryGetValue(key, out property))
				return property;

			// The new property is stored under its own Name, so later reads by key find it only
			// when the two match.
			property = container_.CreatePropertyImpl(key);
			if (property != null)
				Add(property);
			return property;
		}
		// The setter adds or replaces without consulting the container, and it stores under key
		// whatever the property's Name.
		set {items_[key] = value;}
	}

	#endregion
	#region ICollection<KeyValuePair<string,IProperty>> Members

	/// <inheritdoc/>
	public void Add(KeyValuePair<string, IProperty> item)
	{
		((ICollection<KeyValuePair<string, IProperty>>)items_).Add(item);
	}

	/// <inheritdoc/>
	public void Clear()
	{
		items_.Clear();
	}

	/// <inheritdoc/>
	public bool Contains(KeyValuePair<string, IProperty> item)
	{
		return ((ICollection<KeyValuePair<string, IProperty>>)items_).Contains(item);
	}

	/// <inheritdoc/>
	public void CopyTo(KeyValuePair<string, IProperty>[] array, int arrayIndex)
	{
		((ICollection<KeyValuePair<string, IProperty>>)items_).CopyTo(array, arrayIndex);
	}

	/// <inheritdoc/>
	public int Count
	{
		get {return items_.Count;}
	}

	/// <inheritdoc/>
	public bool IsReadOnly
	{
		get {return false;}
	}

	/// <inheritdoc/>
	public bool Remove(KeyValuePair<string, IProperty> item)
	{
		return ((ICollection<KeyValuePair<string, IProperty>>)items_).Remove(item);
	}
	
	#endregion
	#region IEnumerable<KeyValuePair<string,IProperty>> Members

	public IEnumerator<KeyValuePair<string, IProperty>> GetEnumerator()
	{
		return items_.GetEnumerator();
	}

	#endregion
	#region IEnumerable Members

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return ((System.Collections.IEnumerable)items_).GetEnumerator();
	}

	#endregion

	#region Private Members

	private PropertyContainer				container_;
	private Dictionary<string, IProperty>	items_;

	#endregion
}

} // Velnelin.Core
