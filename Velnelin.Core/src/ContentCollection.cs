/*
 * A typed content collection that adds nothing to TypedCollection beyond implementing
 * IContentCollection.
 */
namespace Velnelin.Core
{
    public class ContentCollection : TypedCollection<IContent>, IContentCollection
    {
    }
}
