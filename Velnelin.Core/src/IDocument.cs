namespace Velnelin.Core
{
    using System;

    /// <summary>
    /// Represents a document.
    /// </summary>
    public interface IDocument : IPropertyContainer
    {
        /// <summary>
        /// The document's name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The date when this document was added.
        /// </summary>
        DateTime DateCreated { get; set; }

        /// <summary>
        /// The document's mime type.
        /// </summary>
        string MimeType { get; set; }
    }
}
