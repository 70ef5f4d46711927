/*
 * A folder item count stored under the name folder.items.unread, optionally given a starting
 * count.
 */
namespace Velnelin.Core
{
    public sealed class FolderItemsUnreadProperty : FolderItemCountProperty
    {
        public FolderItemsUnreadProperty()
            : base("folder.items.unread")
        {
        }

        public FolderItemsUnreadProperty(int count)
            : base("folder.items.unread", count)
      {          
      }   
    }
}
