// Stand-in for SQL Server Compact over SQLite: reads SQLite rows back as the CLR types SQL Server Compact returns.
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : IDataReader
    {
        private SqliteCommand command_;
        private SqliteDataReader inner_;
        private string[] names_;
        private string[] types_;

        internal SqlCeDataReader(SqliteCommand command, SqliteDataReader inner)
        {
            command_ = command;
            inner_ = inner;
            names_ = new string[inner.FieldCount];
            types_ = new string[inner.FieldCount];
            for (int i = 0; i < names_.Length; i++)
            {
                names_[i] = BareName(inner.GetName(i));
                types_[i] = (inner.GetDataTypeName(i) ?? String.Empty).ToUpperInvariant();
            }
        }

        public int Depth
        {
            get { return 0; }
        }

        public bool IsClosed
        {
            get { return inner_ == null || inner_.IsClosed; }
        }

        public int RecordsAffected
        {
            get { return inner_.RecordsAffected; }
        }

        public int FieldCount
        {
            get { return names_.Length; }
        }

        public object this[int i]
        {
            get { return GetValue(i); }
        }

        public object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public bool Read()
        {
            try
            {
                return inner_.Read();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public bool NextResult()
        {
            return inner_.NextResult();
        }

        public void Close()
        {
            if (inner_ != null)
            {
                inner_.Close();
                inner_ = null;
                command_.Dispose();
                command_ = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public DataTable GetSchemaTable()
        {
            return inner_.GetSchemaTable();
        }

        /// <summary>
        /// The column name without table prefix or brackets ("Messages.[DateSent]" gives
        /// "DateSent").
        /// </summary>
        public string GetName(int i)
        {
            return names_[i];
        }

        public int GetOrdinal(string name)
        {
            string wanted = BareName(name);
            for (int i = 0; i < names_.Length; i++)
            {
                if (String.Equals(names_[i], wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            throw new IndexOutOfRangeException(name);
        }

        public string GetDataTypeName(int i)
        {
            return types_[i];
        }

        public Type GetFieldType(int i)
        {
            if (IsDateType(i))
            {
                return typeof(DateTime);
            }
            Type type = inner_.GetFieldType(i);
            if (type == typeof(long) && types_[i].Length == 0)
            {
                return typeof(int);
            }
            return type;
        }

        public bool IsDBNull(int i)
        {
            return inner_.IsDBNull(i);
        }

        /// <summary>
        /// Values come back as the declared column type gives them (INT as Int32, TINYINT as
        /// Byte, BIT as Boolean, UNIQUEIDENTIFIER as Guid, DATETIME as DateTime, IMAGE as
        /// byte[]); whole numbers computed by the query (COUNT, SUM, CASE ...) as Int32 when
        /// they fit, as SQL Server Compact gives int for int arithmetic.
        /// </summary>
        public object GetValue(int i)
        {
            if (inner_.IsDBNull(i))
            {
                return DBNull.Value;
            }
            try
            {
                if (IsDateType(i))
                {
                    return SqlCeValues.ParseDate(inner_.GetString(i));
                }
                object value = inner_.GetValue(i);
                if (value is long && types_[i].Length == 0)
                {
                    long number = (long)value;
                    if (number >= Int32.MinValue && number <= Int32.MaxValue)
                    {
                        return (int)number;
                    }
                }
                return value;
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        /// <summary>
        /// These typed getters convert whatever non-null value the column holds through Convert, so
        /// text or a long can come back as a bool or an int; SQL Server Compact's reader does no
        /// such conversion and throws InvalidCastException when the stored type differs.
        /// </summary>
        public bool GetBoolean(int i)
        {
            return Convert.ToBoolean(NotNull(i), CultureInfo.InvariantCulture);
        }

        public byte GetByte(int i)
        {
            return Convert.ToByte(NotNull(i), CultureInfo.InvariantCulture);
        }

        public char GetChar(int i)
        {
            return Convert.ToChar(NotNull(i), CultureInfo.InvariantCulture);
        }

        public short GetInt16(int i)
        {
            return Convert.ToInt16(NotNull(i), CultureInfo.InvariantCulture);
        }

        public int GetInt32(int i)
        {
            return Convert.ToInt32(NotNull(i), CultureInfo.InvariantCulture);
        }

        public long GetInt64(int i)
        {
            return Convert.ToInt64(NotNull(i), CultureInfo.InvariantCulture);
        }

        public float GetFloat(int i)
        {
            return Convert.ToSingle(NotNull(i), CultureInfo.InvariantCulture);
        }

        public double GetDouble(int i)
        {
            return Convert.ToDouble(NotNull(i), CultureInfo.InvariantCulture);
        }

        public decimal GetDecimal(int i)
        {
            return Convert.ToDecimal(NotNull(i), CultureInfo.InvariantCulture);
        }

        public string GetString(int i)
        {
            object value = NotNull(i);
            string text = value as string;
            return text ?? Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public Guid GetGuid(int i)
        {
            object value = NotNull(i);
            if (value is Guid)
            {
                return (Guid)value;
            }
            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                return new Guid(bytes);
            }
            return new Guid(Convert.ToString(value, CultureInfo.InvariantCulture).Trim());
        }

        public DateTime GetDateTime(int i)
        {
            object value = NotNull(i);
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            return SqlCeValues.ParseDate(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A NULL binary value reads as no bytes.
        /// </summary>
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            if (inner_.IsDBNull(i))
            {
                return 0;
            }
            byte[] data = GetValue(i) as byte[];
            if (data == null)
            {
                throw new InvalidCastException("The column does not hold binary data.");
            }
            return Copy(data, fieldOffset, buffer, bufferoffset, length);
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            return Copy(GetString(i).ToCharArray(), fieldoffset, buffer, bufferoffset, length);
        }

        public IDataReader GetData(int i)
        {
            throw new NotSupportedException();
        }

        private object NotNull(int i)
        {
            object value = GetValue(i);
            if (value is DBNull)
            {
                throw new SqlNullValueException();
            }
            return value;
        }

        private bool IsDateType(int i)
        {
            return types_[i].IndexOf("DATE", StringComparison.Ordinal) >= 0 || types_[i].IndexOf("TIME", StringComparison.Ordinal) >= 0;
        }

        private static long Copy<T>(T[] data, long fieldOffset, T[] buffer, int bufferOffset, int length)
        {
            if (buffer == null)
            {
                return data.Length;
            }
            long count = Math.Max(0, Math.Min(length, data.Length - fieldOffset));
            Array.Copy(data, fieldOffset, buffer, bufferOffset, count);
            return count;
        }

        private static string BareName(string name)
        {
            if (name == null)
            {
                return String.Empty;
            }
            int dot = name.LastIndexOf('.');
            if (dot >= 0 && name.IndexOf('(') < 0)
            {
                name = name.Substring(dot + 1);
            }
            return name.Trim().TrimStart('[').TrimEnd(']');
        }
    }
}
