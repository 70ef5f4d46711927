using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Carries the folder whose counts or state changed.
    /// </summary>
    public sealed class FolderChangedEventArgs : EventArgs
    {
        private readonly IFolder folder_;

        public FolderChangedEventArgs(IFolder folder)
        {
            folder_ = folder;
        }

        public IFolder Folder
        {
            get { return folder_; }
        }
    }
}
