namespace Velnelin.Core
{
    /// <summary>
    /// Item with a display name and description.
    /// </summary>
    public interface INamedItem
    {
        /// <summary>
        /// A friendly and unique name of the item.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// A friendly description of the item.
        /// </summary>
        string Description { get; }
    }
}
