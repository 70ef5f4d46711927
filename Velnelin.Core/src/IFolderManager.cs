/*
 * Front for folders: exposes provider and collection, finds folders by kind or id, and refreshes
 * or saves their metadata.
 */
using System;

namespace Velnelin.Core
{
    public interface IFolderManager
    {
        IFolderDataProvider Provider { get; }

        IFolderCollection Folders { get; }

        IFolder GetFolder(FolderKind folderKind);

        IFolder GetFolder(Guid folderId);

        void RefreshFoldersMetaData();

        void SaveFoldersMetaData();
    }
}
