namespace Velnelin.Core
{
    /// <summary>
    /// Read and unread counts, one per item.
    /// </summary>
    public interface IItemCountCollection : ITypedCollection<IItemCount>
    {
    }
}
