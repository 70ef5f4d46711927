// Stand-in for SQL Server Compact over SQLite: the error raised for failures reported by SQLite.
using System;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeException : DbException
    {
        internal SqlCeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SqlCeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
