/*
 * Supplies SQL Server Compact connection, command and parameter objects behind the generic ADO.NET
 * interfaces, so callers need no SqlServerCe types.
 */
using Velnelin.Core;
using Velnelin.Providers.Persistence.SQLCompact;
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Velnelin.Providers.Persistence.Storage.SQLCompact
{
    public sealed class SqlCompactPersistenceStorageProvider : PluginBase, ISqlCompactPersistenceStorageProvider
    {
        public SqlCompactPersistenceStorageProvider()
            : base(new Guid("f1253871-c699-4bca-9926-7fb312521f7e"),
            "SqlCompactPersistenceStorageProvider",
            "SQL Compact persistence storage provider")
        {
        }

        public IDbConnection CreateConnection()
        {
            // Returned without a connection string and unopened; the caller must set the string
            // and open it before use.
            return new SqlCeConnection();
        }

        public IDbCommand CreateCommand()
        {
            return new SqlCeCommand();
        }

        public IDataParameter CreateParameter()
        {
            return new SqlCeParameter();
        }

        public IDbDataAdapter CreateAdapter()
        {
            // Every call throws NotSupportedException, so callers must work through commands
            // rather than adapters.
            throw new NotSupportedException();
        }
    }
}
