/*
 * Stores string values for the fields of a topic event item, keyed by each field descriptor's
 * DataId. The indexer reads or writes a value by descriptor and creates the TopicEventItemField
 * entry on the first write. Add inserts a field object that is already built and refuses a second
 * one for the same DataId. Enumeration walks the stored entries, and Count reports how many fields
 * currently hold a value.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Velnelin.Core
{
	/// <summary>
	/// Represents a collection of fields for a topic event item.
	/// </summary>
	public class TopicEventItemFieldCollection : ITopicEventItemFieldCollection
	{
		/// <summary>
		/// Rejects a null descriptor; the value map starts empty, so every field reads as null
		/// until it is set.
		/// </summary>
		internal TopicEventItemFieldCollection(ITopicEventItemDescriptor descriptor)
		{
			Utility.EnsureNotNull(descriptor, "descriptor");
			descriptor_ = descriptor;
			values_ = new Dictionary<Guid, TopicEventItemField>();
		}

		/// <summary>Gets the number of fields in the collection.</summary>
		public int Count
		{
			get { return values_.Count; }
		}

		/// <summary>Gets or sets the value of a specified field.</summary>
		/// <param name="field">The field for which the value is to be read/set.</param>
		/// <returns>The value corresponding to the specified field.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="field"/> is <see langword="null"/>, or <paramref name="value"/> is <see langword="null"/>.</exception>
		public string this[ITopicEventItemFieldDescriptor field]
		{
			get
			{
				VerifyField(field);
				TopicEventItemField fieldValue = null;
				// A field that was never set is absent from the map, so TryGetValue leaves
				// fieldValue null and the getter returns null instead of throwing.
				values_.TryGetValue(field.DataId, out fieldValue);
				return (fieldValue == null) ? null : fieldValue.Value;
			}
			set
			{
				VerifyField(field);
				Utility.EnsureNotNull(value, "value");

				TopicEventItemField fieldValue = null;
				// The first write for a DataId creates the entry and later writes only replace its
				// Value, so the indexer accepts repeated writes where Add would throw.
				if (!values_.TryGetValue(field.DataId, out fieldValue))
				{
					fieldValue = new TopicEventItemField(field);
					values_[field.DataId] = fieldValue;
				}

				fieldValue.Value = value;
			}
		}

		/// <summary>Adds a value for a field.</summary>
		/// <param name="fieldValue">An <see cref="ITopicEventItemField"/>.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldValue"/>, its descriptor or its value is <see langword="null"/>.</exception>
		/// <exception cref="System.InvalidOperationException">This collection already has a value for <paramref name="fieldValue"/>'s descriptor.</exception>
		public void Add(ITopicEventItemField fieldValue)
		{
			Utility.EnsureNotNull(fieldValue, "fieldValue");
			VerifyField(fieldValue.Descriptor);
			Utility.EnsureNotNull(fieldValue.Value, "value");

			TopicEventItemField existing = null;
			// Two descriptors that share one DataId map to the same slot, so a second Add for it
			// throws InvalidOperationException naming the field, for example "Field Subject
			// already added".
			if (!values_.TryGetValue(fieldValue.Descriptor.DataId, out existing))
			{
				TopicEventItemField added = fieldValue as TopicEventItemField;
				if (added == null)
				{
					added = new TopicEventItemField(fieldValue.Descriptor);
					added.Value = fieldValue.Value;
				}
				values_[fieldValue.Descriptor.DataId] = added;
			}
			else
			{
				string message = string.Format("Field {0} already added", fieldValue.Descriptor.Name);
				throw new InvalidOperationException(message);
			}
		}

		/// <summary>Returns an enumerator for the collection.</summary>
		/// <returns>An enumerator that iterates through the fields.</returns>
		public IEnumerator<ITopicEventItemField> GetEnumerator()
		{
			// Entries come out in the dictionary's key order, which is not guaranteed to be
			// insertion order. Changing the collection during enumeration makes the key enumerator
			// throw InvalidOperationException.
			foreach (Guid id in values_.Keys)
			{
				yield return values_[id];
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


		void VerifyField(ITopicEventItemFieldDescriptor field)
		{
			Utility.EnsureNotNull(field, "field");
		}


		ITopicEventItemDescriptor descriptor_;
		Dictionary<Guid, TopicEventItemField> values_;
	}
}
