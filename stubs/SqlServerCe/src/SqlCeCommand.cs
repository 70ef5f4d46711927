// Stand-in for SQL Server Compact over SQLite: a command whose SQL Server Compact text and parameters are handed to SQLite.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : IDbCommand
    {
        private string commandText_ = String.Empty;
        private readonly SqlCeParameterCollection parameters_ = new SqlCeParameterCollection();

        public SqlCeCommand()
        {
            CommandType = CommandType.Text;
            UpdatedRowSource = UpdateRowSource.None;
        }

        public string CommandText
        {
            get { return commandText_; }
            set { commandText_ = value ?? String.Empty; }
        }

        public int CommandTimeout { get; set; }

        public CommandType CommandType { get; set; }

        public SqlCeConnection Connection { get; set; }

        IDbConnection IDbCommand.Connection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        public SqlCeParameterCollection Parameters
        {
            get { return parameters_; }
        }

        IDataParameterCollection IDbCommand.Parameters
        {
            get { return parameters_; }
        }

        /// <summary>
        /// SQLite transactions belong to the connection, so a command runs inside whatever
        /// transaction its connection has open, whether or not this is set.
        /// </summary>
        public SqlCeTransaction Transaction { get; set; }

        IDbTransaction IDbCommand.Transaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        public UpdateRowSource UpdatedRowSource { get; set; }

        public void Cancel()
        {
        }

        public SqlCeParameter CreateParameter()
        {
            return new SqlCeParameter();
        }

        IDbDataParameter IDbCommand.CreateParameter()
        {
            return CreateParameter();
        }

        public void Prepare()
        {
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = BuildSqlite())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException e)
                {
                    throw Fail(e);
                }
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = BuildSqlite();
            try
            {
                return new SqlCeDataReader(command, command.ExecuteReader(behavior));
            }
            catch (SqliteException e)
            {
                command.Dispose();
                throw Fail(e);
            }
        }

        IDataReader IDbCommand.ExecuteReader()
        {
            return ExecuteReader();
        }

        IDataReader IDbCommand.ExecuteReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        public object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        /// <summary>
        /// An empty body in this stub, unlike SQL Server Compact, whose Dispose releases the
        /// command's resources; here each execution builds and disposes its own SQLite command.
        /// </summary>
        public void Dispose()
        {
        }

        private SqliteCommand BuildSqlite()
        {
            if (Connection == null)
            {
                throw new InvalidOperationException("The command has no connection.");
            }
            // Only Text commands run in this stub; SQL Server Compact also runs
            // CommandType.TableDirect, where the command text names a table to open.
            if (CommandType != CommandType.Text)
            {
                throw new NotSupportedException("SQL Server Compact runs text commands only.");
            }
            SqliteCommand command = Connection.Inner.CreateCommand();
            command.CommandText = SqlCeDialect.Rewrite(commandText_);
            foreach (SqlCeParameter parameter in parameters_)
            {
                DbType type;
                object value = SqlCeValues.ToSqlite(parameter.Value, parameter.DbType, out type);
                SqliteParameter bound = new SqliteParameter(parameter.ParameterName, type);
                bound.Value = value;
                command.Parameters.Add(bound);
            }
            return command;
        }

        private Exception Fail(SqliteException e)
        {
            return new SqlCeException(e.Message + " [ " + commandText_.Trim() + " ]", e);
        }
    }
}
