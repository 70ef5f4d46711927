namespace Velnelin.Core
{
    using System;

    /// <summary>
    /// Represents a generic folder;
    /// </summary>
    public interface IFolder : IPropertyContainer
    {
        /// <summary>
        /// Name of the folder.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Date when the folder was first created.
        /// </summary>
        DateTime DateCreated { get; set; }

        /// <summary>
        /// Type of the folder.
        /// </summary>
        FolderKind Kind { get; set; }

        /// <summary>
        /// A collection of items contained in this folder.
        /// </summary>
        IDataItemCollection Items { get; }

        /// <summary>
        /// Number of messages that were read in this folder.
        /// </summary>
        int ReadItems { get; set; }

        /// <summary>
        /// Number of messages that were not read in this folder.
        /// </summary>
        int UnreadItems { get; set; }

        /// <summary>
        /// Returns the count of read/unread items int his folder.
        /// </summary>
        /// <param name="read">The number of items that were read.</param>
        /// <param name="unread">The number of items that were unread.</param>
        void GetReadUnreadItems(ref int read, ref int unread);

        /// <summary>
        /// Sets the number of read and unread items in this folder.
        /// </summary>
        /// <param name="read">The number of items that were read.</param>
        /// <param name="unread">The number of items that were unread.</param>
        void SetReadUnreadItems(int read, int unread);

        /// <summary>
        /// Removes only the children of the given type, leaving other contents in place.
        /// </summary>
        void ClearChilden(Type childItemType);

        /// <summary>
        /// Removes the messages falling within the given start and end dates.
        /// </summary>
        void ClearMessages(DateTime startDate, DateTime endDate);

        object Tag { get; set; }

        bool Expanded { get; set; }

        /// <summary>
        /// BeginUpdate and EndUpdate bracket a batch of changes so the matching events can be
        /// raised around them.
        /// </summary>
        void BeginUpdate();
        void EndUpdate();

        event EventHandler BeginFolderUpdate;
        event EventHandler EndFolderUpdate;
        event EventHandler<FolderChangedEventArgs> FolderChanged;

        /// <summary>
        /// Shared lock held when enumerating or adding to this folder's items.
        /// </summary>
        IFolderMutex Mutex { get; }
    }
}
