namespace Velnelin.Core
{
    /// <summary>
    /// Represents an email recipient.
    /// </summary>
    public interface IMessageRecipient : IDataItem
    {
        /// <summary>
        /// The recipient's email address.
        /// </summary>
        string EmailAddress { get; set; }

        /// <summary>
        /// The name of the recipient.
        /// </summary>
        string Name { get; set; }
    }

    /// <summary>
    /// Recipients, turned into one string joined by the given separator.
    /// </summary>
    public interface IMessageRecipientCollection : ITypedCollection<IMessageRecipient>
    {
        /// <summary>
        /// verbose decides whether names are written along with addresses.
        /// </summary>
        string ToString(char separator, bool verbose);
    }
}
