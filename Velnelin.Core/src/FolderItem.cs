namespace Velnelin.Core
{
    /// <summary>
    /// Wraps one item stored in a folder's item collection. Lookups in that collection go by the
    /// wrapped item's DataId, not by this wrapper's.
    /// </summary>
    public sealed class FolderItem : DataItem, IFolderItem
    {
        private IFolder folder_;
        private IDataItem item_;

        public FolderItem(IDataItem item)
            : base(DataItemKind.Internal)
        {
            this.item_ = item;
        }

        public IFolder Folder
        {
            get { return this.folder_; }
            set { this.folder_ = value; }
        }

        public IDataItem Item
        {
            get { return this.item_; }
            set { this.item_ = value; }
        }
    }
}
