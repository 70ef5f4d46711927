/*
 * Builds SQL Server Compact parameters and attaches them to commands. The typed overloads all
 * funnel into the five-argument AddParam, which prefixes the name with "@", sets type, direction
 * and value, adds the parameter to the command and returns it. A separate helper doubles single
 * quotes for text placed directly into SQL.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

using Velnelin.Core;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	/// <summary>
	/// Provides database specific SQL persistence methods for SQL Server Compact
	/// </summary>
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{

		/// <summary>
		/// Shortcut for an Int32 input parameter.
		/// </summary>
		private IDataParameter AddParam(IDbCommand cmd, string name, int value)
		{
			return AddParam(cmd, name, DbType.Int32, value);
		}

		private IDataParameter AddParam(IDbCommand cmd, string name, DbType type, object value)
		{
			return this.AddParam(cmd, name, type, value, ParameterDirection.Input);
		}

		private IDataParameter AddParam(IDbCommand cmd, string name, DbType type, object value, ParameterDirection direction)
		{
			SqlCeParameter param = new SqlCeParameter();
			param.ParameterName = "@" + name;
			param.DbType = type;
			param.Direction = direction;
			param.Value = value;
			cmd.Parameters.Add(param);
			return param;
		}

		/// <summary>
		/// Sets the SqlDbType.Image provider type rather than a DbType, with input direction.
		/// </summary>
		private IDataParameter AddParamNonTyped(IDbCommand cmd, string name, object value)
		{
			SqlCeParameter param = new SqlCeParameter("@" + name, SqlDbType.Image);
			param.Direction = ParameterDirection.Input;
			param.Value = value;
			cmd.Parameters.Add(param);
			return param;
		}

		private static string S(string s)
		{
			// Null stays null, while it's becomes it''s, so a quote cannot end a SQL string
			// literal early.
			return s == null ? null : s.Replace("'", "''");
		}

	}
}
