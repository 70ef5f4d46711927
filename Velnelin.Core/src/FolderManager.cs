using System;
using System.Threading;

namespace Velnelin.Core {
  /// <summary>
  /// Provides access to the folders of the application.
  /// </summary>
  public class FolderManager : IFolderManager {
    /// <summary>
    /// Folder manager shared across threads; the folder collection loads once and later calls use
    /// it under lock(this).
    /// </summary>
    private IFolderDataProvider folderProvider_;
    private IFolderCollection folders_;

    /// <summary>
    /// Initializes a new instance of the FolderManager class.
    /// </summary>
    public FolderManager() {
      IPluginContext context = Configuration.ConfigurationManager.Instance.PluginContext;
      folderProvider_ = context.GetDataProviderFor<IFolderDataProvider>(typeof(IFolder));
    }

    /// <summary>
    /// Gets the single instance of the folder manager.
    /// </summary>
    public static IFolderManager Instance {
      // Single shared instance for the process.
      get { return ThreadSafeSingletonImpl<FolderManager>.Instance; }
    }

    /// <summary>
    /// Gets the folder data provider.
    /// </summary>
    public IFolderDataProvider Provider {
      get { return folderProvider_; }
    }

    /// <summary>
    /// Gets the folder collection, loading it on first access.
    /// </summary>
    public IFolderCollection Folders {
      get {
        // Double-checked locking so the collection is loaded and its metadata refreshed once, even
        // when threads race on first access.
        if (folders_ == null) {
          lock (this) {
            if (folders_ == null) {
              IFolderCollection folders =
                ((ITypedDataProvider<IFolder, IFolderCollection>) folderProvider_).Load(new DataFilter());
              if (folders == null) {
                throw new InvalidOperationException("Unable to load the folder collection");
              }
              // Metadata is refreshed before publication, so no other thread sees a collection
              // without it.
              folderProvider_.RefreshMetadata(folders);
              // Barrier so the loaded and refreshed collection is fully written before other
              // threads can read folders_ without the lock.
              Thread.MemoryBarrier();
              folders_ = folders;
            }
          }
        }
        return folders_;
      }
    }

    /// <summary>
    /// Refreshes the metadata of the folders.
    /// </summary>
    public void RefreshFoldersMetaData() {
      // The collection is fetched outside the lock; Folders takes the same lock itself on first
      // load.
      IFolderCollection folders = Folders;
      lock (this) {
        folderProvider_.RefreshMetadata(folders);
      }
    }

    /// <summary>
    /// Saves the metadata of the folders.
    /// </summary>
    public void SaveFoldersMetaData() {
      IFolderCollection folders = Folders;
      lock (this) {
        folderProvider_.SaveMetadata(folders);
      }
    }

    /// <summary>
    /// Finds the folder of the given kind.
    /// </summary>
    /// <param name="folderKind">The folder kind.</param>
    /// <returns>The folder or null if there is none.</returns>
    public IFolder GetFolder(FolderKind folderKind) {
      IFolderCollection folders = Folders;
      lock (this) {
        // Folders throws rather than returning null, so this null branch is only a guard.
        if (folders == null) {
          return null;
        }
        return folders.FindFolder(folderKind);
      }
    }

    /// <summary>
    /// Finds the folder with the given id.
    /// </summary>
    /// <param name="folderId">The folder id.</param>
    /// <returns>The folder or null if there is none.</returns>
    public IFolder GetFolder(Guid folderId) {
      IFolderCollection folders = Folders;
      lock (this) {
        if (folders == null) {
          return null;
        }
        return folders.FindFolder(folderId);
      }
    }
  }
}
