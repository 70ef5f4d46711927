/*
 * Decides per processor, content and context whether processing is allowed.
 */
namespace Velnelin.Core
{
    public interface IContentProcessorFilter
    {
        bool Allow(IContentProcessor processor, IContent content, IContentProcessorContext context);
    }
}
