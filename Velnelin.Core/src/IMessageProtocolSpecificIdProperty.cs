namespace Velnelin.Core
{
    /// <summary>
    /// Protocol-specific message id. For POP3, this represents the UIDL, for others it is
    /// to be determined.
    /// </summary>
    public interface IMessageProtocolSpecificIdProperty : IProperty
    {
        /// <summary>
        /// For POP3 this is the UIDL that GetNonExistingMessages compares against.
        /// </summary>
        string ProtocolSpecificId { get; set; }
    }
}
