// Stand-in for SQL Server Compact over SQLite: the connection opens the database file through Mono.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDbConnection
    {
        private string connectionString_ = String.Empty;
        private SqliteConnection inner_;

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString_; }
            set
            {
                if (State != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                }
                connectionString_ = value ?? String.Empty;
            }
        }

        public int ConnectionTimeout
        {
            get { return 0; }
        }

        public string Database
        {
            get { return DataSource; }
        }

        public string DataSource
        {
            get { return GetDataSource(connectionString_); }
        }

        public ConnectionState State
        {
            get { return inner_ == null ? ConnectionState.Closed : inner_.State; }
        }

        internal SqliteConnection Inner
        {
            get
            {
                if (inner_ == null || inner_.State != ConnectionState.Open)
                {
                    throw new InvalidOperationException("The connection is not open.");
                }
                return inner_;
            }
        }

        public void Open()
        {
            if (State != ConnectionState.Closed)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            string path = DataSource;
            if (!File.Exists(path))
            {
                // SQL Server Compact does not create a missing database on open.
                throw new SqlCeException(String.Format("The database file cannot be found. Check the path to the database. [ Data Source = {0} ]", path), null);
            }
            inner_ = OpenSqlite(path, IsExclusive(connectionString_));
        }

        public void Close()
        {
            if (inner_ != null)
            {
                inner_.Close();
                inner_.Dispose();
                inner_ = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public SqlCeTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.ReadCommitted);
        }

        public SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            try
            {
                return new SqlCeTransaction(this, Inner.BeginTransaction(), isolationLevel);
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        IDbTransaction IDbConnection.BeginTransaction()
        {
            return BeginTransaction();
        }

        IDbTransaction IDbConnection.BeginTransaction(IsolationLevel il)
        {
            return BeginTransaction(il);
        }

        public void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public SqlCeCommand CreateCommand()
        {
            SqlCeCommand command = new SqlCeCommand();
            command.Connection = this;
            return command;
        }

        IDbCommand IDbConnection.CreateCommand()
        {
            return CreateCommand();
        }

        /// <summary>
        /// Reads "Data Source" from a SQL Server Compact connection string; the other keys
        /// (Max Database Size, Max Buffer Size, Persist Security Info, ...) have no SQLite meaning.
        /// </summary>
        internal static string GetDataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? String.Empty;
            object value;
            if (!builder.TryGetValue("Data Source", out value) && !builder.TryGetValue("DataSource", out value))
            {
                throw new ArgumentException("The connection string has no Data Source.");
            }
            return Convert.ToString(value);
        }

        /// <summary>
        /// Only the Exclusive value takes effect in this stub; SQL Server Compact also knows other
        /// File Mode values such as Read Only, which here still open the file for reading and
        /// writing.
        /// </summary>
        private static bool IsExclusive(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? String.Empty;
            object value;
            return builder.TryGetValue("File Mode", out value)
                && String.Equals(Convert.ToString(value).Trim(), "Exclusive", StringComparison.OrdinalIgnoreCase);
        }

        internal static SqliteConnection OpenSqlite(string path, bool exclusive)
        {
            SqlCeFunctions.Register();
            SqliteConnection connection = new SqliteConnection("Data Source=" + path + ";Version=3;Pooling=False");
            try
            {
                connection.Open();
                if (exclusive)
                {
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "PRAGMA locking_mode=EXCLUSIVE";
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (SqliteException e)
            {
                connection.Dispose();
                throw new SqlCeException(e.Message, e);
            }
            return connection;
        }
    }
}
