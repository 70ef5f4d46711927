namespace Velnelin.Core
{
    /// <summary>
    /// An item with a unique id, a name and a description.
    /// </summary>
    public interface IUniqueNamedItem : IUniqueItem, INamedItem
    {
    }
}
