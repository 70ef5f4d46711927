// Stand-in for SQL Server Compact over SQLite: the SQL Server Compact functions and comparisons the code's SQL relies on, registered with SQLite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeFunctions
    {
        private static readonly object guard_ = new object();
        private static bool registered_;

        /// <summary>
        /// Registers the functions once per process; Mono.Data.Sqlite binds them to every
        /// connection opened afterwards.
        /// </summary>
        internal static void Register()
        {
            lock (guard_)
            {
                if (!registered_)
                {
                    SqliteFunction.RegisterFunction(typeof(CharIndex2));
                    SqliteFunction.RegisterFunction(typeof(CharIndex3));
                    SqliteFunction.RegisterFunction(typeof(Len));
                    SqliteFunction.RegisterFunction(typeof(GuidCollation));
                    registered_ = true;
                }
            }
        }

        /// <summary>
        /// CHARINDEX(expressionToFind, expressionToSearch [, startLocation]): 1-based position of
        /// the first occurrence, 0 when absent, compared without regard to case as the default
        /// SQL Server Compact collation does.
        /// </summary>
        internal static object CharIndex(object[] args)
        {
            foreach (object arg in args)
            {
                if (arg == null || arg is DBNull)
                {
                    return DBNull.Value;
                }
            }
            string needle = Convert.ToString(args[0], System.Globalization.CultureInfo.InvariantCulture);
            string hay = Convert.ToString(args[1], System.Globalization.CultureInfo.InvariantCulture);
            int start = 0;
            if (args.Length > 2)
            {
                start = Math.Max(0, Convert.ToInt32(args[2]) - 1);
            }
            if (needle.Length == 0 || start >= hay.Length)
            {
                return 0L;
            }
            return (long)(hay.IndexOf(needle, start, StringComparison.OrdinalIgnoreCase) + 1);
        }

        [SqliteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class CharIndex2 : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return CharIndex(args);
            }
        }

        [SqliteFunction(Name = "CHARINDEX", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class CharIndex3 : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return CharIndex(args);
            }
        }

        /// <summary>
        /// LEN(x): the number of characters, not counting trailing blanks.
        /// </summary>
        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Len : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull)
                {
                    return DBNull.Value;
                }
                string text = Convert.ToString(args[0], System.Globalization.CultureInfo.InvariantCulture);
                return (long)text.TrimEnd(' ').Length;
            }
        }

        /// <summary>
        /// Collation of uniqueidentifier columns: SQL Server Compact converts '{...}' and
        /// '...' text to the same uniqueidentifier, so both forms compare equal here, in any case.
        /// </summary>
        [SqliteFunction(Name = SqlCeDialect.GuidCollation, FuncType = FunctionType.Collation)]
        private sealed class GuidCollation : SqliteFunction
        {
            public override int Compare(string param1, string param2)
            {
                return String.CompareOrdinal(SqlCeValues.GuidKey(param1), SqlCeValues.GuidKey(param2));
            }
        }
    }
}
