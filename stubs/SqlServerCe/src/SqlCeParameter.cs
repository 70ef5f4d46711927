// Stand-in for SQL Server Compact over SQLite: a named command parameter, converted to a SQLite value when bound.
using System;
using System.Data;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter : IDbDataParameter
    {
        private string parameterName_ = String.Empty;
        private DbType dbType_ = DbType.String;
        private object value_;

        public SqlCeParameter()
        {
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType)
            : this()
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public DbType DbType
        {
            get { return dbType_; }
            set { dbType_ = value; }
        }

        public SqlDbType SqlDbType
        {
            // Several SqlDbType values collapse to one DbType, so a type set here may read back
            // differently: Money gives Decimal, and VarBinary or Binary give Image. SQL Server
            // Compact returns the SqlDbType as it was set.
            get { return ToSqlDbType(dbType_); }
            set { dbType_ = ToDbType(value); }
        }

        public ParameterDirection Direction { get; set; }

        public bool IsNullable
        {
            get { return true; }
        }

        public string ParameterName
        {
            get { return parameterName_; }
            set { parameterName_ = value ?? String.Empty; }
        }

        public string SourceColumn { get; set; }

        public DataRowVersion SourceVersion { get; set; }

        /// <summary>
        /// Setting Value here leaves DbType as it was (String unless set). SQL Server Compact's
        /// parameter takes its type from the value when none was set.
        /// </summary>
        public object Value
        {
            get { return value_; }
            set { value_ = value; }
        }

        public byte Precision { get; set; }

        public byte Scale { get; set; }

        public int Size { get; set; }

        private static DbType ToDbType(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.UniqueIdentifier: return DbType.Guid;
                case SqlDbType.DateTime: return DbType.DateTime;
                case SqlDbType.Image:
                case SqlDbType.VarBinary:
                case SqlDbType.Binary: return DbType.Binary;
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.BigInt: return DbType.Int64;
                case SqlDbType.SmallInt: return DbType.Int16;
                case SqlDbType.TinyInt: return DbType.Byte;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.Float: return DbType.Double;
                case SqlDbType.Real: return DbType.Single;
                case SqlDbType.Money:
                case SqlDbType.Decimal: return DbType.Decimal;
                case SqlDbType.NChar: return DbType.StringFixedLength;
                default: return DbType.String;
            }
        }

        private static SqlDbType ToSqlDbType(DbType type)
        {
            switch (type)
            {
                case DbType.Guid: return SqlDbType.UniqueIdentifier;
                case DbType.DateTime:
                case DbType.Date: return SqlDbType.DateTime;
                case DbType.Binary: return SqlDbType.Image;
                case DbType.Int32: return SqlDbType.Int;
                case DbType.Int64: return SqlDbType.BigInt;
                case DbType.Int16: return SqlDbType.SmallInt;
                case DbType.Byte: return SqlDbType.TinyInt;
                case DbType.Boolean: return SqlDbType.Bit;
                case DbType.Double: return SqlDbType.Float;
                case DbType.Single: return SqlDbType.Real;
                case DbType.Decimal: return SqlDbType.Decimal;
                case DbType.StringFixedLength: return SqlDbType.NChar;
                default: return SqlDbType.NVarChar;
            }
        }
    }
}
