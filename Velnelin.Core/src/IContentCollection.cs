/*
 * Typed collection of content items that declares no members of its own.
 */
namespace Velnelin.Core
{
    public interface IContentCollection : ITypedCollection<IContent>
    {
    }
}
