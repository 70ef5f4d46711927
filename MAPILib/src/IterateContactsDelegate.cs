namespace MAPILib
{
    /// <summary>
    /// Receives each contact of a folder; returning false stops the iteration.
    /// </summary>
    public delegate bool IterateContactsDelegate(Velnelin.Core.Contacts.IContact contact, CFolder folder, object cookie);
}
