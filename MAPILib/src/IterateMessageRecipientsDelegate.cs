namespace MAPILib
{
    /// <summary>
    /// Called once per message that CFolder.GetMessageRecipients looks at; returning false stops the
    /// count.
    /// </summary>
    public delegate bool IterateMessageRecipientsDelegate(object cookie);
}
