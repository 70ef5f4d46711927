namespace Velnelin.Core
{
    /// <summary>
    /// An item count that also holds the counts of its children.
    /// </summary>
    public interface IItemCountGroup : IItemCount, IItemCountContainer
    {
    }
}
