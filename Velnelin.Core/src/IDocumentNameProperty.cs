/*
 * Property carrying the name string of a document.
 */
namespace Velnelin.Core
{
    public interface IDocumentNameProperty : IProperty
    {
        string DocumentName { get; set; }
    }
}
