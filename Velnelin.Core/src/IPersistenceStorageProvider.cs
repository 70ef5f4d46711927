namespace Velnelin.Core
{
    /// <summary>
    /// A plugin that holds the storage the persistence provider writes to.
    /// </summary>
    public interface IPersistenceStorageProvider : IPlugin
    {
    }
}
