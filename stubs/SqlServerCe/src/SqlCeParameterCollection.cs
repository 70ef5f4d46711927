// Stand-in for SQL Server Compact over SQLite: the parameters of a command, found by name.
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameterCollection : Collection<SqlCeParameter>, IDataParameterCollection
    {
        internal SqlCeParameterCollection()
        {
        }

        public SqlCeParameter this[string parameterName]
        {
            get
            {
                int index = IndexOf(parameterName);
                if (index < 0)
                {
                    throw new IndexOutOfRangeException(parameterName);
                }
                return this[index];
            }
            // An unknown name here reaches Collection's indexer as -1, which throws
            // ArgumentOutOfRangeException. The getter above, like SQL Server Compact, throws
            // IndexOutOfRangeException.
            set { this[IndexOf(parameterName)] = value; }
        }

        object IDataParameterCollection.this[string parameterName]
        {
            get { return this[parameterName]; }
            set { this[parameterName] = (SqlCeParameter)value; }
        }

        public bool Contains(string parameterName)
        {
            return IndexOf(parameterName) >= 0;
        }

        public int IndexOf(string parameterName)
        {
            string wanted = Bare(parameterName);
            for (int i = 0; i < Count; i++)
            {
                if (String.Equals(Bare(this[i].ParameterName), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public void RemoveAt(string parameterName)
        {
            RemoveAt(IndexOf(parameterName));
        }

        private static string Bare(string name)
        {
            return name == null ? String.Empty : name.TrimStart('@');
        }
    }
}
