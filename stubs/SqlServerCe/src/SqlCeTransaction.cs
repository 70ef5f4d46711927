// Stand-in for SQL Server Compact over SQLite: a transaction on the connection's SQLite database.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : IDbTransaction
    {
        private SqlCeConnection connection_;
        private SqliteTransaction inner_;
        private IsolationLevel isolationLevel_;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            connection_ = connection;
            inner_ = inner;
            isolationLevel_ = isolationLevel;
        }

        public SqlCeConnection Connection
        {
            get { return connection_; }
        }

        IDbConnection IDbTransaction.Connection
        {
            get { return connection_; }
        }

        public IsolationLevel IsolationLevel
        {
            get { return isolationLevel_; }
        }

        public void Commit()
        {
            if (inner_ == null)
            {
                throw new InvalidOperationException("The transaction is already completed.");
            }
            try
            {
                inner_.Commit();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
            Finish();
        }

        public void Rollback()
        {
            if (inner_ == null)
            {
                throw new InvalidOperationException("The transaction is already completed.");
            }
            try
            {
                inner_.Rollback();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
            Finish();
        }

        public void Dispose()
        {
            // A transaction disposed without Commit is rolled back.
            if (inner_ != null)
            {
                inner_.Dispose();
                Finish();
            }
        }

        private void Finish()
        {
            inner_ = null;
            connection_ = null;
        }
    }
}
