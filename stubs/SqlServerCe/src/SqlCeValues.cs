// Stand-in for SQL Server Compact over SQLite: how CLR values are written to and read from SQLite.
using System;
using System.Data;
using System.Globalization;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeValues
    {
        private static readonly string[] dateFormats_ = new string[]
        {
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
            "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm", "yyyy-MM-dd HH:mm", "yyyy-MM-dd"
        };

        /// <summary>
        /// Dates are stored as text 'yyyy-MM-ddTHH:mm:ss' with the fraction of a second appended
        /// only when it is not zero, so stored values and the code's 's'-format literals
        /// compare as text the way the dates compare.
        /// </summary>
        internal static string FormatDate(DateTime value)
        {
            string text = value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
            long fraction = value.Ticks % TimeSpan.TicksPerSecond;
            if (fraction != 0)
            {
                text += "." + fraction.ToString("0000000", CultureInfo.InvariantCulture).TrimEnd('0');
            }
            return text;
        }

        internal static DateTime ParseDate(string text)
        {
            DateTime value;
            if (DateTime.TryParseExact(text, dateFormats_, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return value;
            }
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Guids are stored as lower-case "D" text.
        /// </summary>
        internal static string FormatGuid(Guid value)
        {
            return value.ToString("D");
        }

        /// <summary>
        /// The comparison key of a uniqueidentifier value: any text form of a Guid gives its
        /// lower-case "D" form; other text is left as it is.
        /// </summary>
        internal static string GuidKey(string text)
        {
            if (text == null)
            {
                return String.Empty;
            }
            if (text.Length == 36)
            {
                return text.ToLowerInvariant();
            }
            if (text.Length == 38 || text.Length == 32)
            {
                Guid value;
                if (TryParseGuid(text, out value))
                {
                    return FormatGuid(value);
                }
            }
            return text;
        }

        internal static bool TryParseGuid(string text, out Guid value)
        {
            try
            {
                value = new Guid(text.Trim());
                return true;
            }
            catch (FormatException)
            {
                value = Guid.Empty;
                return false;
            }
        }

        /// <summary>
        /// The SQLite value bound for a parameter: Guid and DateTime as their stored text, a
        /// Guid text in a uniqueidentifier parameter in the stored form, bool and whole numbers
        /// as integers, null as NULL.
        /// </summary>
        internal static object ToSqlite(object value, DbType type, out DbType sqliteType)
        {
            sqliteType = DbType.String;
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            if (value is Guid)
            {
                return FormatGuid((Guid)value);
            }
            if (value is string)
            {
                Guid id;
                if (type == DbType.Guid && TryParseGuid((string)value, out id))
                {
                    return FormatGuid(id);
                }
                return value;
            }
            if (value is DateTime)
            {
                return FormatDate((DateTime)value);
            }
            if (value is byte[])
            {
                sqliteType = DbType.Binary;
                return value;
            }
            if (value is bool)
            {
                sqliteType = DbType.Int64;
                return (bool)value ? 1L : 0L;
            }
            if (value is Enum || value is byte || value is sbyte || value is short || value is ushort
                || value is int || value is uint || value is long)
            {
                sqliteType = DbType.Int64;
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            if (value is float || value is double || value is decimal || value is ulong)
            {
                sqliteType = DbType.Double;
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
