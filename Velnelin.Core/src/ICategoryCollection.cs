/*
 * Typed collection of categories that can itself travel as content.
 */
namespace Velnelin.Core
{
    public interface ICategoryCollection : ITypedCollection<ICategory>, IContent
    {
    }
}
