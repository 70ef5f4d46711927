/*
 * Document keeps its name, creation date and MIME type as typed properties in a PropertyContainer
 * of the Document kind. Each accessor fetches its property by a fixed name through Access.
 * CreateProperty maps those same names to concrete property classes.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides an implementation of an <see cref="IDocument"/>.
    /// </summary>
    public sealed class Document : PropertyContainer, IDocument
    {
        #region Constructors

        /// <summary>
        /// Constructs a <see cref="Document"/>.
        /// </summary>
        public Document() : base(DataItemKind.Document)
        {
        }

        #endregion

        #region Implementation of Properties

        /// <summary>
        /// Gets or sets the name of this <see cref="Document"/>.
        /// </summary>
        public string Name
        {
            // The name string passed to Access must match a case in CreateProperty; otherwise the
            // "as" cast yields null and the call throws a NullReferenceException.
            get { return (Access("document.name") as IDocumentNameProperty).DocumentName; }
            set { (Access("document.name") as IDocumentNameProperty).DocumentName = value; }
        }

        /// <summary>
        /// Gets or sets the date the document that this document represents was created.
        /// </summary>
        public DateTime DateCreated
        {
            get { return (Access("document.date.created") as IDocumentDateCreatedProperty).DateCreated; }
            set { (Access("document.date.created") as IDocumentDateCreatedProperty).DateCreated = value; }
        }

        /// <summary>
        /// Gets or sets the mime type of this <see cref="Document"/>.
        /// </summary>
        /// <remarks>
        /// By convention the mime type should be of the form: &quot;application/vnd.ms-worksheet&quot;.
        /// </remarks>
        public string MimeType
        {
            get { return (Access("document.mimetype") as IDocumentMimeTypeProperty).MimeType; }
            set { (Access("document.mimetype") as IDocumentMimeTypeProperty).MimeType = value; }
        }

        #endregion

        /// <summary>
        /// Creates a property based on the supplied name.
        /// </summary>
        protected override IProperty CreateProperty(string propertyName)
        {
            // Only the three names used by the accessors above produce a property; any other name
            // returns null.
            switch (propertyName)
            {
                case "document.name":
                    return new DocumentNameProperty();
                case "document.date.created":
                    return new DocumentDateCreatedProperty();
                case "document.mimetype":
                    return new DocumentMimeTypeProperty();
            }

            return null;
        }
    }
}
