/*
 * Typed collection of content processor filters with no members of its own.
 */
namespace Velnelin.Core
{
    public interface IContentProcessorFilterCollection : ITypedCollection<IContentProcessorFilter>
    {
    }
}
