namespace MAPILib
{
    /// <summary>
    /// Receives each message of a folder; returning false stops the iteration.
    /// </summary>
    public delegate bool IterateMessagesDelegate(Velnelin.Core.IMessage message, CFolder folder, object cookie);
}
