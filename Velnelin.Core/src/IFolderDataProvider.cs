/*
 * Typed folder provider adding moves of a folder or a single item between folders, metadata
 * refresh and save for folder collections, and PurgeGoAwayFolder.
 */
namespace Velnelin.Core
{
    /// <summary>
    /// Provides access to folders.
    /// </summary>
    public interface IFolderDataProvider : ITypedDataProvider<IFolder, IFolderCollection>
    {
        void Move(IFolder source, IFolder target);

        void Move(IFolder source, IFolder target, IDataItem dataItem);

        void RefreshMetadata(IFolderCollection folders);

        void SaveMetadata(IFolderCollection folders);

        void PurgeGoAwayFolder();
    }
}
