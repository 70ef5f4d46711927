namespace Velnelin.Core
{
    /// <summary>
    /// Persistent content with a name and a description.
    /// </summary>
    public interface INamedPersistentContent : IPersistentContent, INamedItem
    {
        new string Name { get; set; }

        new string Description { get; set; }
    }
}
