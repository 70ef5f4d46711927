/*
 * Exposes the contents of a folder as a data item property named "folder.items", backed by a
 * collection that wraps each child item in a FolderItem. FolderItemCollection offers both
 * IList<IDataItem> and IList<object> views, and each view unwraps FolderItem.Item on the way out
 * and wraps on the way in. Every add, insert, range add or indexed set first runs
 * CheckAncestorOrSelf. That check throws when the incoming folder already contains the owning
 * folder somewhere below it, which keeps the folder tree from forming a cycle. Lookups match items
 * by DataId rather than by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataItemCore = Velnelin.Core;

namespace Velnelin.Core {
    public sealed class FolderItemsProperty : DataItemCore.DataItem, IFolderItemsProperty {
        /// <summary>
        /// The owner is required and is handed to the item collection, which uses it for the cycle
        /// check.
        /// </summary>
        public FolderItemsProperty(IFolder owner) : base(DataItemCore.DataItemKind.Property) {
            name_ = "folder.items";
            owner_ = Velnelin.Core.Utility.NotNull<IFolder>(owner, "owner");
        }

        public string Name {
            get {
                return name_;
            }
        }

        /// <summary>
        /// Always -1; this property has no position of its own.
        /// </summary>
        public int Index {
            get {
                return -1;
            }
        }

        /// <summary>
        /// Returns the same object as Items; the cast is valid because FolderItemCollection also
        /// implements IPropertyValues.
        /// </summary>
        public IPropertyValues Values {
            get { 
                return (IPropertyValues)Items;    
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards, so Values and Items always share one
        /// collection.
        /// </summary>
        public IDataItemCollection Items {
            get {
                if (items_ == null) {
                    items_ = new FolderItemCollection(owner_);
                }

                return items_;
            }
        }

        private IFolder owner_;
        private string name_;
        private FolderItemCollection items_;
    }

    /// <summary>
    /// Keeps IFolderItem wrappers in the underlying typed list while outside callers see the
    /// wrapped data items. Both explicit interface views read and write the same list.
    /// </summary>
    public sealed class FolderItemCollection : TypedCollection<IFolderItem>, IDataItemCollection, IPropertyValues {

        public FolderItemCollection(IFolder owner) {
            owner_ = Utility.NotNull<IFolder>(owner, "owner");
        }

    #region IDataItemCollection Members

        /// <summary>
        /// Only stored and returned here; no member of this class reads the filter.
        /// </summary>
        IDataFilter IDataItemCollection.Filter {
            get { return filter_; }
            set { filter_ = value; }
        }
    #endregion

    #region ITypedCollection<IDataItem> Members

        bool ITypedCollection<IDataItem>.Empty {
            get { return Empty; }
        }

        /// <summary>
        /// Each item is checked and wrapped one at a time, so if a later item fails the ancestor
        /// check, the earlier ones stay added.
        /// </summary>
        void ITypedCollection<IDataItem>.AddRange(IEnumerable<IDataItem> collection) {
            foreach (IDataItem di in collection) {
                CheckAncestorOrSelf(di);
                Add(new FolderItem(di));
            }
        }

    #endregion 

    #region IList<IDataItem> Members

        int IList<IDataItem>.IndexOf(IDataItem item) {
       	    return InternalFind(item);
        }

        void IList<IDataItem>.Insert(int index, IDataItem item) {
            CheckAncestorOrSelf(item);
            Insert(index, new FolderItem(item));
        }

        void IList<IDataItem>.RemoveAt(int index) {
       	    RemoveAt(index);
        }

        /// <summary>
        /// The setter replaces the data item inside the existing wrapper rather than replacing the
        /// wrapper itself.
        /// </summary>
        IDataItem IList<IDataItem>.this[int index] {
            get { return this[index].Item; }
            set { CheckAncestorOrSelf(value); this[index].Item = value; }
      }

    #endregion

    #region ICollection<IDataItem> Members

        void ICollection<IDataItem>.Add(IDataItem item) {
            CheckAncestorOrSelf(item);
       	    Add(new FolderItem(item));
        }

        void ICollection<IDataItem>.Clear() {
       	    Clear();
        }

        bool ICollection<IDataItem>.Contains(IDataItem item) {
       	    return InternalFind(item) != -1;
        }

        /// <summary>
        /// Writes the unwrapped items starting at arrayIndex, in list order.
        /// </summary>
        void ICollection<IDataItem>.CopyTo(IDataItem[] array, int arrayIndex) {
            foreach (IFolderItem item in this) {
                array[arrayIndex++] = item.Item;
            }
        }

        int ICollection<IDataItem>.Count {
       	    get { return Count; }
        }

        bool ICollection<IDataItem>.IsReadOnly {
       	    get { return false; }
        }

        /// <summary>
        /// Removes only the first wrapper whose item has the same DataId.
        /// </summary>
        bool ICollection<IDataItem>.Remove(IDataItem item) {
       	    int index = InternalFind(item);
            if (index != -1) {
       		    RemoveAt(index);
                return true;
            }

            return false;
        }
    #endregion

    #region IEnumerable<IDataItem> Members

        /// <summary>
        /// Yields the unwrapped data items, not the FolderItem wrappers, in list order.
        /// </summary>
        IEnumerator<IDataItem> IEnumerable<IDataItem>.GetEnumerator() {
       	    foreach (IFolderItem item in this) {
                yield return item.Item;
            }
        }
    #endregion

    #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
       	    foreach (IFolderItem item in this) {
                yield return item.Item;
            }
        }
    #endregion

    #region ITypedCollection<object> Members

        bool ITypedCollection<object>.Empty {
            get { return Empty; }
        }

        void ITypedCollection<object>.AddRange(IEnumerable<object> collection) {
            foreach (IDataItem di in collection) {
                CheckAncestorOrSelf(di);
                Add(new FolderItem(di));
            }
        }

    #endregion

    #region IList<object> Members

        /// <summary>
        /// Arguments that are not IDataItem become null before the search.
        /// </summary>
        int IList<object>.IndexOf(object item) {
       	    return InternalFind(item as IDataItem);
        }

        void IList<object>.Insert(int index, object item) {
            CheckAncestorOrSelf(item);
            Insert(index, new FolderItem(item as IDataItem));
        }

        void IList<object>.RemoveAt(int index) {
       	    RemoveAt(index);
        }

        object IList<object>.this[int index] {
            get { return this[index].Item; }
            set { CheckAncestorOrSelf(value); this[index].Item = value as IDataItem; }
      }

    #endregion

    #region ICollection<object> Members

        void ICollection<object>.Add(object item) {
            CheckAncestorOrSelf(item);
       	    Add(new FolderItem(item as IDataItem));
        }

        void ICollection<object>.Clear() {
       	    Clear();
        }

        bool ICollection<object>.Contains(object item) {
       	    return InternalFind(item as IDataItem) != -1;
        }

        void ICollection<object>.CopyTo(object[] array, int arrayIndex) {
            foreach (IFolderItem item in this) {
                array[arrayIndex++] = item.Item;
            }
        }

        int ICollection<object>.Count {
       	    get { return Count; }
        }

        bool ICollection<object>.IsReadOnly {
       	    get { return false; }
        }

        /// <summary>
        /// Routes through the IDataItem view so both views share one removal path.
        /// </summary>
        bool ICollection<object>.Remove(object item) {
       	    return ((ICollection<IDataItem>)this).Remove(item as IDataItem);
        }
    #endregion

    #region IEnumerable<object> Members

        IEnumerator<object> IEnumerable<object>.GetEnumerator() {
       	    foreach (IFolderItem fitem in this) {
                yield return fitem.Item;
            }
        }
    #endregion

        private int InternalFind(object item) {
            return InternalFind(item as IDataItem);
        }

        /// <summary>
        /// The argument is passed through Utility.NotNull first. The search is a linear scan
        /// comparing DataId, so two distinct objects with the same DataId count as the same item.
        /// </summary>
        private int InternalFind(IDataItem item) {
            item = Utility.NotNull<IDataItem>(item, "item");

            int count = Count;
            for (int i = 0; i < count; ++i) {
                IFolderItem fi = this[i];
                if (fi.Item.DataId == item.DataId) {
                    return i;
                }
           }

           return -1;
        }

        /// <summary>
        /// Null arguments, non-data items and data items that are not folders pass without any
        /// check. Only a folder is searched for the owner.
        /// </summary>
        private void CheckAncestorOrSelf(object obj) {
            if (obj == null) {
                return;
            }

            IDataItem item = obj as IDataItem;
            if (item == null) {
                return;
            }

            IFolder folder = obj as IFolder;
            if (folder == null) {
                return;
            }

            // For example, adding folder A to folder B's items throws when B already sits anywhere
            // below A, because B would then contain itself.
            if (FolderOrDescendantsContainsOwner(folder)) {
                throw new InvalidOperationException(
               	    String.Format("{0} is ancestor of {1}", folder.Name, owner_.Name)
                );
            }
        }

        /// <summary>
        /// Walks the folder's items depth first, recursing into every child folder. It returns true
        /// as soon as a nested folder is the owner, comparing by reference.
        /// </summary>
        private bool FolderOrDescendantsContainsOwner(IFolder folder) {
        	IFolder child = null;
            foreach (IDataItem item in folder.Items) {
            	if ((child = item as IFolder) != null) {
                    if (child == owner_) {
                        return true;
                    }

                    if (FolderOrDescendantsContainsOwner(child)) {
                        return true;
                    }
                }
            }

            return false;
        }

        private IDataFilter filter_;
        private IFolder owner_;
    }
}
