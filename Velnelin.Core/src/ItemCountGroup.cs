/*
 * An item count that also groups child counts. It owns an ItemCountCollection and listens to that
 * collection's CollectionChanged events to keep a Guid lookup and each child's Parent in step. An
 * add sets Parent and indexes the child by Id, a remove clears both, and BeforeRefresh detaches
 * every current child and empties the index. GetById reads only that lookup and returns null for
 * unknown ids.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    public sealed class ItemCountGroup : ItemCount, IItemCountGroup
    {
        private ItemCountCollection items_;
        /// <summary>
        /// A mirror of items_ keyed by Id that is maintained only through OnCollectionChanged.
        /// </summary>
        private Dictionary<Guid, ItemCount> itemsById_;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCountGroup"/> class.
        /// </summary>
        public ItemCountGroup() : this(Guid.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCountGroup"/> class.
        /// </summary>
        /// <param name="id">The globally unique identifier associated with the item count group.</param>
        public ItemCountGroup(Guid id) : this(id, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCountGroup"/> class.
        /// </summary>
        /// <param name="id">The globally unique identifier associated with the item count group.</param>
        /// <param name="read">The number of read items in the group.</param>
        /// <param name="unread">The number of unread items in the group.</param>
        public ItemCountGroup(Guid id, int read, int unread) : base(id, read, unread)
        {
            this.items_ = new ItemCountCollection();
            this.itemsById_ = new Dictionary<Guid, ItemCount>();
            // Subscribed before any items exist, so the index never misses an element.
            this.items_.CollectionChanged += new CollectionChangedEventHandler(this.OnCollectionChanged);
        }

        #region IItemCountGroup Members
        public IItemCountCollection Items
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.items_;
            }
        }

        public IItemCount GetById(Guid id)
        {
            ItemCount item = null;
            // When the id is absent, TryGetValue leaves item null, which is then returned.
            this.itemsById_.TryGetValue(id, out item);

            return item;
        }
        #endregion

        private void OnCollectionChanged(object sender, CollectionChangedEventArgs e)
        {
            if (e.Action == CollectionChangedAction.Add)
            {
                ItemCount item = e.Element as ItemCount;
                item.Parent = this;
                // Dictionary.Add throws ArgumentException on a duplicate Id, such as two children
                // built with the parameterless constructor, both Guid.Empty.
                this.itemsById_.Add(item.Id, item);
            }
            else if (e.Action == CollectionChangedAction.Remove)
            {
                ItemCount item = e.Element as ItemCount;
                item.Parent = null;
                this.itemsById_.Remove(item.Id);
            }
            else if (e.Action == CollectionChangedAction.BeforeRefresh)
            {
                // The collection still holds its old elements at this point, so each one is
                // detached before the index is cleared.
                foreach (ItemCount i in (sender as ItemCountCollection))
                {
                    i.Parent = null;
                }
                this.itemsById_.Clear();
            }
        }
    }
}
