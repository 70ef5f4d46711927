/*
 * A typed collection of item counts with no members of its own.
 */
namespace Velnelin.Core
{
    public sealed class ItemCountCollection : TypedCollection < IItemCount >, IItemCountCollection
    {
        public ItemCountCollection()
        {
        }
    }
}
