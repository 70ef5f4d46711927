namespace Velnelin.Core
{
    /// <summary>
    /// Document mime type property ("document.mimetype"); starts as an empty string.
    /// </summary>
    public sealed class DocumentMimeTypeProperty : SimpleStringProperty, IDocumentMimeTypeProperty
    {
        public DocumentMimeTypeProperty()
            : this("")
        {
        }

        public DocumentMimeTypeProperty(string mimeType)
            : base("document.mimetype", mimeType)
        {
        }

        public string MimeType
        {
            get { return this.Value; }
            set { this.Value = value; }
        }
    }
}
