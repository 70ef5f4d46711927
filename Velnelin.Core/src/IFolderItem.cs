namespace Velnelin.Core
{
    /// <summary>
    /// A link between a folder and the folder-based items it contains.
    /// </summary>
    public interface IFolderItem : IDataItem
    {
        /// <summary>
        /// The folder.
        /// </summary>
        IFolder Folder { get; set; }

        /// <summary>
        /// The item from the folder.
        /// </summary>
        IDataItem Item { get; set; }
    }
}
