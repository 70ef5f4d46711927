/*
 * A content processor with an extra Process overload taking a handler context.
 */
namespace Velnelin.Core
{
    public interface IContentHandler : IContentProcessor
    {
        void Process(IContent content, IContentHandlerContext context);
    }
}
