/*
 * Property carrying the MIME type string of a document.
 */
namespace Velnelin.Core
{
    public interface IDocumentMimeTypeProperty : IProperty
    {
        string MimeType { get; set; }
    }
}
