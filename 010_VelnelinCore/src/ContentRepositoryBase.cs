using System.Collections;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Base for the metadata repositories: known content items of one kind, found by their data id
    /// in the text form of <see cref="Utility.IdToString"/>.
    /// </summary>
    public abstract class ContentRepositoryBase<T> : IEnumerable<T>
        where T : class, IDataItem
    {
        protected ContentRepositoryBase(IContentMetaDataRepository repository)
        {
            repository_ = repository;
        }

        protected IContentMetaDataRepository Repository
        {
            get { return repository_; }
        }

        /// <summary>
        /// Adds the item, or replaces the one with the same id.
        /// </summary>
        public void Add(T item)
        {
            lock (items_)
                items_[Utility.IdToString(item.DataId)] = item;
            OnAdded(item);
        }

        public T GetById(string id)
        {
            T item;
            lock (items_)
                items_.TryGetValue(id, out item);
            return item;
        }

        public void RemoveById(string id)
        {
            T item;
            lock (items_)
            {
                if (!items_.TryGetValue(id, out item))
                    return;
                items_.Remove(id);
            }
            OnRemoved(item);
        }

        protected virtual void OnAdded(T item)
        {
        }

        protected virtual void OnRemoved(T item)
        {
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> copy;
            lock (items_)
                copy = new List<T>(items_.Values);
            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        readonly IContentMetaDataRepository repository_;
        readonly Dictionary<string, T> items_ = new Dictionary<string, T>();
    }
}
