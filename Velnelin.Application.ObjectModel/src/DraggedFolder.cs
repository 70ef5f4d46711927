/*
 * Holds one folder for IDraggedFolder; the constructor checks it with Utility.EnsureNotNull before
 * storing it, and the getter returns it as given.
 */
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public class DraggedFolder : IDraggedFolder
    {
        public DraggedFolder(IFolder folder)
        {
            Utility.EnsureNotNull(folder, "folder");
        
            folder_ = folder;
        }

        #region IDraggedFolder Members

        public IFolder Folder
        {
            get { return folder_; }
        }
        #endregion

        IFolder folder_;
    }
}
