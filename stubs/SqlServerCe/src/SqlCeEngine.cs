// Stand-in for SQL Server Compact over SQLite: database file maintenance done with SQLite's own commands.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        RecoverCorruptedRows
    }

    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString_;

        public SqlCeEngine(string connectionString)
        {
            connectionString_ = connectionString;
        }

        /// <summary>
        /// Creates the empty database file; fails if it exists.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.GetDataSource(connectionString_);
            if (File.Exists(path))
            {
                throw new SqlCeException(String.Format("The database file already exists. [ Data Source = {0} ]", path), null);
            }
            SqliteConnection.CreateFile(path);
        }

        /// <summary>
        /// True when SQLite's integrity check finds the file sound.
        /// </summary>
        public bool Verify()
        {
            object result = Run("PRAGMA integrity_check", true);
            return String.Equals(Convert.ToString(result), "ok", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// SQLite cannot recover rows from a damaged page; rebuilding every index is what it
        /// offers in place.
        /// </summary>
        public void Repair(string connectionString, RepairOption options)
        {
            Run("REINDEX", false);
        }

        /// <summary>
        /// Gives the free pages back to the file system.
        /// </summary>
        public void Shrink()
        {
            Run("VACUUM", false);
        }

        /// <summary>
        /// Writes a compacted copy to the Data Source of destConnectionString, or compacts the
        /// file in place when that is null or empty.
        /// </summary>
        public void Compact(string destConnectionString)
        {
            if (String.IsNullOrEmpty(destConnectionString))
            {
                Run("VACUUM", false);
                return;
            }
            string destination = SqlCeConnection.GetDataSource(destConnectionString);
            if (File.Exists(destination))
            {
                throw new SqlCeException(String.Format("The destination database file already exists. [ Data Source = {0} ]", destination), null);
            }
            Run("VACUUM INTO '" + destination.Replace("'", "''") + "'", false);
        }

        public void Dispose()
        {
        }

        private object Run(string sql, bool scalar)
        {
            string path = SqlCeConnection.GetDataSource(connectionString_);
            if (!File.Exists(path))
            {
                throw new SqlCeException(String.Format("The database file cannot be found. [ Data Source = {0} ]", path), null);
            }
            using (SqliteConnection connection = SqlCeConnection.OpenSqlite(path, false))
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                try
                {
                    if (scalar)
                    {
                        return command.ExecuteScalar();
                    }
                    command.ExecuteNonQuery();
                    return null;
                }
                catch (SqliteException e)
                {
                    throw new SqlCeException(e.Message, e);
                }
            }
        }
    }
}
