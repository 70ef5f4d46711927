/*
 * Typed data provider whose items are documents returned as document collections.
 */
namespace Velnelin.Core
{
    public interface IDocumentDataProvider : ITypedDataProvider<IDocument, IDocumentCollection>
    {
    }
}
