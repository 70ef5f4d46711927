namespace MAPILib
{
    /// <summary>
    /// What a folder of a store holds: one of the store's standard folders, a search folder, or
    /// any other (generic) folder.
    /// </summary>
    public enum FolderType
    {
        Generic,
        Inbox,
        Outbox,
        SentMail,
        Deleted,
        Calendar,
        Contacts,
        Journal,
        Notes,
        Tasks,
        SearchFolder
    }
}
