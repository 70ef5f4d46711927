/*
 * Base of the content metadata repositories (rules, topic event descriptors, ...). Items are kept
 * by the string form of their DataId (Utility.IdToString), the same id the callers pass to GetById
 * and RemoveById (in any Guid form). Adding an item under an id that is already held replaces it. OnAdded and
 * OnRemoved let a derived repository cascade the change, for example to the field descriptors of a
 * removed item descriptor.
 */
using System.Collections;
using System.Collections.Generic;

namespace Velnelin.Core
{
	public abstract class ContentRepositoryBase<T> : IEnumerable<T>
		where T : class, IDataItem
	{
		protected ContentRepositoryBase(IContentMetaDataRepository repository)
		{
			Utility.EnsureNotNull(repository, "repository");
			repository_ = repository;
			items_ = new Dictionary<string, T>();
		}


		/// <summary>
		/// The metadata repository that owns this one.
		/// </summary>
		protected IContentMetaDataRepository Repository
		{
			get { return repository_; }
		}

		public void Add(T item)
		{
			Utility.EnsureNotNull(item, "item");
			lock (items_)
			{
				items_[Utility.IdToString(item.DataId)] = item;
			}
			OnAdded(item);
		}

		/// <summary>
		/// Returns the item with the given id, or null when there is none.
		/// </summary>
		public T GetById(string id)
		{
			Utility.EnsureNotNull(id, "id");
			T item;
			lock (items_)
			{
				items_.TryGetValue(Key(id), out item);
			}
			return item;
		}

		/// <summary>
		/// Removes the item with the given id; an unknown id is ignored.
		/// </summary>
		public void RemoveById(string id)
		{
			Utility.EnsureNotNull(id, "id");
			T item;
			lock (items_)
			{
				if (!items_.TryGetValue(Key(id), out item))
					return;
				items_.Remove(Key(id));
			}
			OnRemoved(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			List<T> snapshot;
			lock (items_)
			{
				snapshot = new List<T>(items_.Values);
			}
			return snapshot.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


		/// <summary>
		/// Brings an id written in any Guid form to the form the items are kept under.
		/// </summary>
		static string Key(string id)
		{
			return Utility.IdToString(Utility.StringToId(id));
		}

		protected virtual void OnAdded(T item)
		{
		}

		protected virtual void OnRemoved(T item)
		{
		}


		IContentMetaDataRepository repository_;
		Dictionary<string, T> items_;
	}
}
