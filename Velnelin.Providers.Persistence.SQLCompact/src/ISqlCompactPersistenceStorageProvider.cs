using Velnelin.Core;

namespace Velnelin.Providers.Persistence.SQLCompact
{
    /// <summary>
    /// The storage plugin that hands the SQL Compact persistence provider its database objects.
    /// </summary>
    public interface ISqlCompactPersistenceStorageProvider : IDatabasePersistenceStorageProvider
    {
    }
}
