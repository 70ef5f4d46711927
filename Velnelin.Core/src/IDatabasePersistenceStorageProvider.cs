using System.Data;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides the ability to access the database API using polymorphism.
    /// </summary>
    public interface IDatabasePersistenceStorageProvider : IPersistenceStorageProvider
    {
        /// <summary>
        /// Creates a new database connection.
        /// </summary>
        /// <returns>The database connection.</returns>
        IDbConnection CreateConnection();

        /// <summary>
        /// Creates a new database insert/query/update/delete method.
        /// </summary>
        /// <returns>The database command.</returns>
        IDbCommand CreateCommand();

        /// <summary>
        /// Creates a new database parameter.
        /// </summary>
        IDataParameter CreateParameter();

        /// <summary>
        /// Creates a new adapter.
        /// </summary>
        /// <returns>The adapter.</returns>
        IDbDataAdapter CreateAdapter();
    }
}
