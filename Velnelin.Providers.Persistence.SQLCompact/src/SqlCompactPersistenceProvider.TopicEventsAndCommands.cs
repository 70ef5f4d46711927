/*
 * Reads, deletes and moves persisted topic data in a SQL Server Compact database, and supplies the
 * command and parameter helpers that every query here goes through. Refresh methods collect the
 * ids of dirty objects, load child rows with one IN-list query and attach them to the in-memory
 * parents. Delete methods issue ordered DELETE statements so child rows go before the rows they
 * reference. Commands are bound to the connection and transaction taken from the caller's
 * persistence transaction. Named queries are parsed once, under a lock, from an embedded script
 * and cached by name.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Drawing.Imaging;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Velnelin.Core;
using log4net;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		#region Private Methods

		/// <summary>
		/// Loads into each selected event the item rows it does not yet hold in memory. When not
		/// searching, a new event is an error and clean events are skipped; when searching, every
		/// event is queried.
		/// </summary>
		private void RefreshTopicEventsImpl(ITopicEventCollection events, IDataFilter filter, IPersistenceTransaction transaction, bool searching)
		{
			IContentMetaDataRepository repository = this.repository_;
			Dictionary<Guid, TopicEvent> map = new Dictionary<Guid, TopicEvent>();
			List<Guid> ids = new List<Guid>();
			// Item ids already attached are gathered so the query can exclude them and only
			// missing rows are read.
			foreach (TopicEvent topicEvent in events)
			{
				Utility.EnsureNotNull(topicEvent, "topicEvent");
				if (!searching)
				{
					if (topicEvent.IsNew)
					{
						throw new InvalidOperationException();
					}
					if ((topicEvent.Flags & DataItemFlags.Dirty) == 0)
					{
						continue;
					}
				}
				// Dictionary.Add throws ArgumentException if two events in the collection share a
				// DataId.
				map.Add(topicEvent.DataId, topicEvent);
				foreach (ITopicEventItem item in topicEvent.Items)
				{
					ids.Add(item.DataId);
				}
			}
			// With no selected events, no query runs, but the flag clearing at the end still
			// happens.
			if (map.Count != 0)
			{
				string eventIdList = BuildList<Guid, TopicEvent>(map.Keys, true).ToString();
				string itemIdList = BuildList<Guid>(ids, true).ToString();
				StringBuilder eventsSql = new StringBuilder();
				eventsSql.Append("SELECT\n");
				eventsSql.Append("    TopicEventItemId,\n");
				eventsSql.Append("    TopicEventItemDescriptorId,\n");
				eventsSql.Append("    TopicEventId,\n");
				eventsSql.Append("    Name,\n");
				eventsSql.Append("    Description,\n");
				eventsSql.Append("    GroupKey,\n");
				eventsSql.Append("    SourceMessageId,\n");
				eventsSql.Append("    ItemDate\n");
				eventsSql.Append("FROM\n");
				eventsSql.Append("    TopicEventItems\n");
				eventsSql.Append("WHERE\n");
				eventsSql.AppendFormat("    TopicEventId IN ({0})", eventIdList);
				if (ids.Count > 0)
				{
					eventsSql.Append("AND\n");
					eventsSql.AppendFormat("    TopicEventItemId NOT IN ({0})", itemIdList);
				}
				using (IDbCommand cmd = BuildDynamicSql(transaction, eventsSql.ToString()))
				{
					using (IDataReader rdr = cmd.ExecuteReader())
					{
						while (rdr.Read())
						{
							Guid id = rdr.GetGuid(0);
							Guid descId = rdr.GetGuid(1);
							Guid eventId = rdr.GetGuid(2);
							string name = rdr.GetString(3);
							string desc = rdr.GetString(4);
							string groupKey = rdr.GetString(5);
							Guid sourceMessageId = rdr.GetGuid(6);
							DateTime itemDate = rdr.GetDateTime(7);
							
							// Descriptors are looked up in the repository by their string id form
							// rather than joined in SQL.
							ITopicEventItemDescriptor itemDesc = repository.TopicEventItemDescriptors.GetById(Utility.IdToString(descId));

							TopicEventItem item = new TopicEventItem(itemDesc, name, desc);
							this.InitializeDataItem(item, id);
							// The freshly built item is marked dirty so it is handled as a change;
							// the flag clearing after the read loop runs once per event.
							item.Flags |= DataItemFlags.Dirty;

							TopicEvent evt = null;
							// Each returned row must belong to one of the queried events; a row
							// that does not is treated as an inconsistent state.
							if (!map.TryGetValue(eventId, out evt))
							{
								throw new InvalidOperationException();
							}

							item.GroupKey = groupKey;
							item.SourceMessageId = sourceMessageId;
							item.Date=itemDate;
							evt.Items.Add(item);
						}
					}
				}
			}

			// Every event in the collection, including clean ones that were skipped above, has its
			// item flags cleared and loses its own dirty flag.
			foreach (ITopicEvent evt in events)
			{
				ClearItemFlags(evt);
				evt.Flags &= ~DataItemFlags.Dirty;
			}
		}

		/// <summary>
		/// Loads field values for the selected event items; selection follows the same rules as
		/// RefreshTopicEventsImpl (new is an error unless searching, clean is skipped).
		/// </summary>
		private void RefreshTopicEventItemsImpl(ITopicEventItemCollection items, IDataFilter filter, IPersistenceTransaction transaction, bool searching)
		{
			IContentMetaDataRepository repository = this.repository_;
			Dictionary<Guid, TopicEventItem> map = new Dictionary<Guid, TopicEventItem>();
			foreach (TopicEventItem item in items)
			{
				Utility.EnsureNotNull(item, "item");
				if (!searching)
				{
					if (item.IsNew)
					{
						throw new InvalidOperationException();
					}
					if ((item.Flags & DataItemFlags.Dirty) == 0)
					{
						continue;
					}
				}
				map.Add(item.DataId, item);
			}
			if (map.Count != 0)
			{
				string itemIdList = BuildList<Guid, TopicEventItem>(map.Keys, true).ToString();
				StringBuilder fieldsSql = new StringBuilder();
				fieldsSql.Append("SELECT\n");
				fieldsSql.Append("    TopicEventItemFieldValueId,\n");
				fieldsSql.Append("    TopicEventItemFieldDescriptorId,\n");
				fieldsSql.Append("    TopicEventItemId,\n");
				fieldsSql.Append("    FieldValue,\n");
				fieldsSql.Append("    FieldValueSize,\n");
				fieldsSql.Append("    FieldValueData\n");
				fieldsSql.Append("FROM\n");
				fieldsSql.Append("    TopicEventItemFieldValues\n");
				fieldsSql.Append("WHERE\n");
				fieldsSql.AppendFormat("    TopicEventItemId IN ({0});", itemIdList);
				using (IDbCommand cmd = BuildDynamicSql(transaction, fieldsSql.ToString()))
				{
					using (IDataReader rdr = cmd.ExecuteReader())
					{
						while (rdr.Read())
						{
							Guid id = rdr.GetGuid(0);
							Guid descId = rdr.GetGuid(1);
							Guid itemId = rdr.GetGuid(2);
							string val = null;
							// A value is read from the FieldValue text column when it is not null;
							// otherwise it comes from the FieldValueData blob, whose length is
							// taken from FieldValueSize.
							if (!rdr.IsDBNull(3))
							{
								val = rdr.GetString(3);
							}
							else
							{
								int size = rdr.GetInt32(4);
								// A stored size of zero, or a negative one, yields an empty string
								// and the blob is not read.
								if (size > 0)
								{
									// Example: a size of 12 allocates 12 bytes, reads them from
									// column 5 starting at offset 0, and Utility.StringFromBytes
									// turns them into the value.
									byte[] bytes = new byte[size];
									long read = rdr.GetBytes(5, 0, bytes, 0, size);
									val = Utility.StringFromBytes(bytes);
								}
								else
								{
									val = String.Empty;
								}
							}

							ITopicEventItemFieldDescriptor fieldDesc = repository.TopicEventItemFieldDescriptors.GetById(Utility.IdToString(descId));

							TopicEventItem item = null;
							if (!map.TryGetValue(itemId, out item))
							{
								throw new InvalidOperationException();
							}

							// Each field row is added to its parent's FieldValues; the existing
							// contents of that collection are not compared with the loaded rows.
							TopicEventItemField field = new TopicEventItemField(fieldDesc);
							this.InitializeDataItem(field, id);
							field.Value = val;

							item.FieldValues.Add(field);
						}
					}
				}
			}

			foreach (ITopicEventItem item in items)
			{
				ClearItemFlags(item);
				item.Flags &= ~DataItemFlags.Dirty;
			}
		}

		/// <summary>
		/// Removes the given events with their item and field-value rows in three statements,
		/// children first: field values, then items, then events.
		/// </summary>
		private void DeleteTopicEventsImpl(IRichTopic topic, ITopicEventCollection events, IPersistenceTransaction transaction)
		{
			if (events.Count != 0)
			{
				List<Guid> eventIds = new List<Guid>();
				List<Guid> itemIds = new List<Guid>();
				foreach (ITopicEvent evt in events)
				{
					eventIds.Add(evt.DataId);
					foreach (ITopicEventItem item in evt.Items)
					{
						itemIds.Add(item.DataId);
					}
				}
				string eventIdList = BuildList<Guid>(eventIds, true).ToString();
				string itemIdList = BuildList<Guid>(itemIds, true).ToString();
				// Field values are deleted by the ids of items held in memory, while items and
				// events are deleted by event id.
				string fieldSql = String.Format("DELETE TopicEventItemFieldValues WHERE TopicEventItemId IN ({0});", itemIdList);
				bool deleteFields = (itemIds.Count > 0);
				string itemSql = String.Format("DELETE TopicEventItems WHERE TopicEventId IN ({0});", eventIdList);
				string eventSql = String.Format("DELETE TopicEvents WHERE TopicEventId IN ({0});", eventIdList);
				// A null entry stands for the field-value delete when no item ids were collected,
				// and the loop below skips it.
				string[] cmds = new string[] {
					(deleteFields ? fieldSql : null),
					itemSql,
					eventSql };
				foreach (string cmdText in cmds)
				{
					if (cmdText == null)
					{
						continue;
					}
					using (IDbCommand cmd = BuildDynamicSql(transaction, cmdText))
					{
						cmd.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Deletes document-event rows by id in one statement; an empty collection issues no
		/// command.
		/// </summary>
		private void DeleteTopicDocumentEventsImpl(IRichTopic topic, ITopicDocumentEventCollection events, IPersistenceTransaction transaction)
		{
			if (events.Count != 0)
			{
				List<Guid> eventIds = new List<Guid>();
				foreach (ITopicDocumentEvent evt in events)
				{
					eventIds.Add(evt.DataId);
				}
				string eventIdList = BuildList<Guid>(eventIds, true).ToString();
				string eventSql = String.Format("DELETE TopicDocumentEvents WHERE TopicDocumentEventId IN ({0});", eventIdList);
				using (IDbCommand cmd = BuildDynamicSql(transaction, eventSql))
				{
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Each topic in the category is deleted through DeleteTopicImpl before the category row
		/// itself.
		/// </summary>
		private void DeleteCategoryImpl(ICategory category, IPersistenceTransaction transaction)
		{
			foreach (ITopic topic in category.Topics)
			{
				DeleteTopicImpl(topic, transaction);
			}
			string sql = String.Format("DELETE Categories WHERE CategoryId = '{0}';", Utility.IdToString(category.DataId));
			using (IDbCommand cmd = BuildDynamicSql(transaction, sql))
			{
				cmd.ExecuteNonQuery();
			}
		}

		private void DeleteTopicImpl(ITopic topic, IPersistenceTransaction transaction)
		{
			string[] sqlStmts = new string[] 
			{
				@"
DELETE
    TopicEventItemFieldValues
WHERE
    TopicEventItemId IN
    (
        SELECT
            teifv.TopicEventItemId
        FROM
            TopicEventItemFieldValues teifv
        INNER JOIN
            TopicEventItems tei
        ON
            teifv.TopicEventItemId = tei.TopicEventItemId
        INNER JOIN
            TopicEvents te
        ON
            tei.TopicEventId = te.TopicEventId
        WHERE
            te.TopicId = @topicId
    )
			",
				@"
DELETE
    TopicEventItems
WHERE
    TopicEventItemId IN
    (
        SELECT
            tei.TopicEventItemId
        FROM
            TopicEventItems tei
        INNER JOIN
            TopicEvents te
        ON
            tei.TopicEventId = te.TopicEventId
        WHERE
            te.TopicId = @topicId
    )
			",
				@"
DELETE
    TopicEvents
WHERE
    TopicId = @topicId
			",
				@"
DELETE
    TopicEventItemFieldDescriptors
WHERE
    TopicEventItemDescriptorId IN
    (
        SELECT
            teifd.TopicEventItemDescriptorId
        FROM
            TopicEventItemFieldDescriptors teifd
        INNER JOIN
            TopicEventItemDescriptors teid
        ON
            teifd.TopicEventItemDescriptorId = teid.TopicEventItemDescriptorId
        INNER JOIN
            TopicEventDescriptors ted
        ON
            teid.TopicEventDescriptorId = ted.TopicEventDescriptorId
        WHERE
            ted.TopicId = @topicId
    )
			",
				@"
DELETE
    Rules
WHERE
    RuleId IN
    (
        SELECT
            r.RuleId
        FROM
            Rules r
        INNER JOIN
            TopicEventItemRules teir
        ON
            r.RuleId = teir.RuleId
        INNER JOIN
            TopicEventItemDescriptors teid
        ON
            teir.TopicEventItemDescriptorId = teid.TopicEventItemDescriptorId
        INNER JOIN
            TopicEventDescriptors ted
        ON
            teid.TopicEventDescriptorId = ted.TopicEventDescriptorId
        WHERE
            ted.TopicId = @topicId
    )
			",
				@"
DELETE
    TopicEventItemRules
WHERE
    TopicEventItemDescriptorId IN
    (
        SELECT
            teir.TopicEventItemDescriptorId
        FROM
            TopicEventItemRules teir
        INNER JOIN
            TopicEventItemDescriptors teid
        ON
            teir.TopicEventItemDescriptorId = teid.TopicEventItemDescriptorId
        INNER JOIN
            TopicEventDescriptors ted
        ON
            teid.TopicEventDescriptorId = ted.TopicEventDescriptorId
        WHERE
            ted.TopicId = @topicId
    )
			",
				@"
DELETE
    TopicEventItemDescriptors
WHERE
    TopicEventItemDescriptorId IN
    (
        SELECT
            teid.TopicEventItemDescriptorId
        FROM
            TopicEventItemDescriptors teid
        INNER JOIN
            TopicEventDescriptors ted
        ON
            teid.TopicEventDescriptorId = ted.TopicEventDescriptorId
        WHERE
            ted.TopicId = @topicId
    )
			",
				@"
DELETE
    TopicEventDescriptors
WHERE
    TopicId = @topicId
",
				@"
DELETE
    Topics
WHERE
    TopicId = @topicId
			"
			};

			// Order matters: dependent rows go first, and the Rules delete finds its rows by
			// joining through TopicEventItemRules, so it has to run before those link rows are
			// deleted.
			foreach (string sql in sqlStmts)
			{
				using (IDbCommand cmd = BuildDynamicSql(transaction, sql))
				{
					AddParam(cmd, "topicId", topic.DataId);
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Moves a topic to another category, renaming it with a counter suffix if the target
		/// already holds a topic of the same name.
		/// </summary>
		private void MoveTopicImpl(Topic topic, Category source, Category target, IPersistenceTransaction txn)
		{
			string originalName = topic.Name;

			string newName = originalName;
			int renameCnt = 0;
			// A name ending in "(n)" with n a positive integer seeds the counter. Example: "Report
			// (2)" gives renameCnt 2; "Report (x)" or "Report (0)" leave it at 0.
			int renameIdx = newName.LastIndexOf('(');
			int renameLst = newName.LastIndexOf(')');
			if ((renameIdx != -1) && (renameLst == newName.Length - 1) && ((renameLst - renameIdx) > 1))
			{
				string counterText = newName.Substring(renameIdx + 1, (renameLst - renameIdx - 1));
				int convert = -1;
				if (Int32.TryParse(counterText, out convert) && (convert > 0))
				{
					renameCnt = convert;
				}
			}
			bool renameInvalid = true;
			// Each pass scans the target's topics; on a name match it bumps the counter, rebuilds
			// the name and rescans from the start, and the loop ends after a pass with no match.
			while (true)
			{
				renameInvalid = true;
				foreach (ITopic existing in target.Topics)
				{
					if (existing.Name == newName)
					{
						renameInvalid = false;
						++renameCnt;
						renameIdx = newName.LastIndexOf('(');
						renameLst = newName.LastIndexOf(')');
						// A name that already ends in a parenthesized part keeps the text before
						// '(' and gets the new counter. Example: "Report (2)" colliding becomes
						// "Report (3)", the space being kept from the prefix.
						if ((renameIdx != -1) && (renameLst == newName.Length - 1) && ((renameLst - renameIdx) > 1))
						{
							newName = String.Format("{0}({1})",
								newName.Substring(0, renameIdx), renameCnt);
						}
						else
						{
							// Otherwise the counter is appended to the topic's unchanged name.
							// Example: "Report" colliding becomes "Report (1)".
							newName = String.Format("{0} ({1})",
								topic.Name, renameCnt);
						}
						break;
					}
				}
				if (!renameInvalid)
				{
					continue;
				}
				break;
			}

			// The ownership change is written first; the rename is then saved in the same
			// transaction.
			using (IDbCommand cmd = BuildProcedure(txn, "TopicChangeOwner"))
			{
				AddParam(cmd, "argTopicId", topic.DataId);
				AddParam(cmd, "argNewCategoryId", target.DataId);
				cmd.ExecuteNonQuery();
			}
			if (newName != originalName)
			{
				topic.Name = newName;
				try
				{
					SaveTopicImpl(this.Context.CurrentUser, topic, txn);
				}
				catch
				{
					topic.Name = originalName;
					try
					{
						using (IDbCommand cmd = BuildProcedure(txn, "TopicChangeOwner"))
						{
							AddParam(cmd, "argTopicId", topic.DataId);
							AddParam(cmd, "argNewCategoryId", source.DataId);
							cmd.ExecuteNonQuery();
						}
					}
					catch (Exception ex)
					{
						BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
					}
					throw;
				}
			}
			// In-memory collections are updated only after the database work has succeeded, so a
			// failure above leaves the source and target collections as they were.
			source.Topics.Remove(topic);
			target.Topics.Add(topic);
			RichTopic richTopic = topic as RichTopic;
			if (richTopic != null)
			{
				// For a rich topic, each event descriptor's Topic is reassigned to the moved
				// topic.
				foreach (TopicEventDescriptor eventDesc in richTopic.EventDescriptors)
				{
					eventDesc.Topic = richTopic;
				}
			}
		}

		private void AddContentParams(IDbCommand cmd, INamedPersistentContent content)
		{
			AddParam(cmd, "argId", content.DataId);
			// An empty name is stored as "Untitled".
			if (content.Name.Length != 0) AddParam(cmd, "argName", content.Name); else AddParam(cmd, "argName", "Untitled");
			AddParam(cmd, "argDesc", content.Description);
		}

		/// <summary>
		/// Serializes an object graph with the shared formatter_ and returns all bytes written, as
		/// copied out by MemoryStream.ToArray.
		/// </summary>
		private byte[] Serialize(Object objectGraph)
		{
			byte[] data = null;
			using (MemoryStream ms = new MemoryStream())
			{
				formatter_.Serialize(ms, objectGraph);
				ms.Flush();
				ms.Position = 0;
				data = ms.ToArray();
			}
			return data;
		}

		private object Deserialize(byte[] data)
		{
			// A zero-length array comes back as null, so an empty stored value reads as no object.
			if (data.Length == 0)
			{
				return null;
			}
			using (MemoryStream ms = new MemoryStream(data))
			{
				return formatter_.Deserialize(ms);
			}
		}

		/// <summary>
		/// Returns a text command holding the body of a named query from the embedded script
		/// SqlCompactQueries.sql. The script is parsed on the first call and the parsed bodies are
		/// cached in sprocSqls_.
		/// </summary>
		private IDbCommand BuildProcedure(IPersistenceTransaction transaction, string commandText)
		{
			string sql = null;
			// The lock makes sure only one thread parses the script and fills sprocSqls_, and it
			// covers the lookup as well.
			lock (sprocGuard_)
			{
				if (!sprocsLoaded_)
				{
					using (StreamReader rdr = new StreamReader(Utility.GetEmbeddedStream("SqlCompactQueries.sql")))
					{
						string line = null;
						while (true)
						{
							while ((line = rdr.ReadLine()) != null)
							{
								// The "CREATE ", "BEGIN" and "END" tests use StartsWith on the
								// untrimmed line, so these keywords must begin at the first
								// column.
								if (line.StartsWith("CREATE "))
								{
									break;
								}
							}
							if (line == null)
							{
								break;
							}
							line = line.Trim();
							// The name is the text inside the last bracket pair. Example: "CREATE
							// PROCEDURE [dbo].[TopicChangeOwner]" yields "TopicChangeOwner".
							int nameStart = line.LastIndexOf('[');
							int nameStop = line.LastIndexOf(']');
							if (nameStart == -1 || nameStop == -1 || ((nameStop - nameStart - 1) <= 0))
							{
								throw new InvalidOperationException();
							}
							string procName = line.Substring(nameStart + 1, nameStop - nameStart - 1);
							while ((line = rdr.ReadLine()) != null)
							{
								if (line.StartsWith("BEGIN"))
								{
									break;
								}
							}
							if (line == null)
							{
								break;
							}
							StringBuilder builder = new StringBuilder();
							while ((line = rdr.ReadLine()) != null)
							{
								if (line.StartsWith("END"))
								{
									break;
								}
								string compare = line.Trim();
								// Blank lines and lines starting with "--" are dropped. Kept lines
								// are joined with no separator, so only whitespace inside the
								// lines keeps tokens apart across line ends.
								if (compare.Length > 0 && !compare.StartsWith("--"))
								{
									builder.Append(line);
								}
							}
							string procSql = builder.ToString().Trim();
							// A block with an empty body, or a name that appears twice, makes the
							// parse throw.
							if (procSql.Length == 0)
							{
								throw new InvalidOperationException();
							}
							if (sprocSqls_.ContainsKey(procName))
							{
								throw new InvalidOperationException();
							}
							sprocSqls_.Add(procName, procSql);
							// If the file ends inside a body, that last query is still stored
							// before parsing stops.
							if (line == null)
							{
								break;
							}
						}
					}
					sprocsLoaded_ = true;
				}
				// An unknown name throws; the stored body is run as CommandType.Text, so its
				// parameters are bound like those of dynamic SQL.
				if (!sprocSqls_.TryGetValue(commandText, out sql))
				{
					throw new InvalidOperationException();
				}
			}
			return BuildCommand(transaction, CommandType.Text, sql);
		}

		private IDbCommand BuildDynamicSql(IPersistenceTransaction transaction, string sql)
		{
			return BuildCommand(transaction, CommandType.Text, sql);
		}

		/// <summary>
		/// Creates a command with empty text for a caller to fill in.
		/// </summary>
		private IDbCommand BuildDynamicSql(IPersistenceTransaction transaction)
		{
			return BuildDynamicSql(transaction, String.Empty);
		}

		/// <summary>
		/// Builds a SqlCeCommand and attaches the connection and transaction unwrapped from the
		/// persistence transaction.
		/// </summary>
		private IDbCommand BuildCommand(IPersistenceTransaction transaction, CommandType type, string commandText)
		{
			IDbCommand cmd = new SqlCeCommand();
			cmd.CommandType = type;
			cmd.CommandText = Utility.NotNull(commandText, "commandText");

			IDbConnection realCon = null;
			IDbTransaction realTran = null;
			ExtractTransactionInformation(transaction, out realCon, out realTran);

			cmd.Connection = realCon;
			cmd.Transaction = realTran;

			return cmd;
		}

		private void ExtractTransactionInformation(IPersistenceTransaction transaction, out IDbConnection realConnection, out IDbTransaction realTransaction)
		{
			// The direct cast means any transaction that is not a DbPersistenceTransaction fails
			// with InvalidCastException.
			DbPersistenceTransaction nhTran = (DbPersistenceTransaction)transaction;
			realConnection = nhTran.Connection;
			realTransaction = (IDbTransaction)nhTran.UnderlyingTransaction;
		}

		/// <summary>
		/// Binds a newly generated Guid and returns the parameter so the caller can read the new id
		/// back from it.
		/// </summary>
		private IDataParameter AddNewIdParam(IDbCommand cmd, string name)
		{
			return AddParam(cmd, name, Guid.NewGuid());
		}

		private IDataParameter AddParam(IDbCommand cmd, string name, Guid value)
		{
			// Callers pass bare names; the "@" prefix is added here, matching the @name
			// placeholders in the SQL text.
			SqlCeParameter param = new SqlCeParameter("@" + name, SqlDbType.UniqueIdentifier);
			param.Direction = ParameterDirection.Input;
			param.Value = value;
			cmd.Parameters.Add(param);
			return param;
		}

		private IDataParameter AddParam(IDbCommand cmd, string name, string value)
		{
			// Strings are bound as DbType.StringFixedLength through the four-argument overload.
			return AddParam(cmd, name, DbType.StringFixedLength, value);
		}

		private IDataParameter AddParam(IDbCommand cmd, string name, DateTime value)
		{
			SqlCeParameter param = new SqlCeParameter("@" + name, SqlDbType.DateTime);
			param.Direction = ParameterDirection.Input;
			param.Value = value;
			cmd.Parameters.Add(param);
			return param;
		}

		#endregion
	}
}
