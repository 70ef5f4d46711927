namespace Velnelin.Core
{
    /// <summary>
    /// Represents a mail attachment.
    /// </summary>
    public interface IMessageAttachment : IDataItem
    {
        /// <summary>
        /// The attachment's Mime type.
        /// </summary>
        string MimeType { get; set; }

        /// <summary>
        /// The attachment's filename.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// The size of the attachment.
        /// </summary>
        int Size { get; }

        /// <summary>
        /// The attachments realized data.
        /// </summary>
        byte[] Data { get; set; }

        /// <summary>
        /// Flag indicating if the attachment's data is loaded.
        /// </summary>
        bool IsLoaded { get; }

        /// <summary>
        /// The attachment Content ID
        /// </summary>
        string ContentId { get; set; }

        /// <summary>
        /// The attachment Content Disposition
        /// </summary>
        ContentDisposition ContentDisposition { get; set; }
    }
}
