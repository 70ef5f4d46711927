/*
 * Loads stored messages from a SQL Server Compact database into Message objects, either every
 * message in one folder or a single message by id. Both loads work in two phases. First one SELECT
 * reads the plain Messages columns for the requested properties. Then one extra query per related
 * table fills in recipients, bodies, attachments or headers, matched back to each message by
 * MessageId. The shared maps msgPropertyJoinTables_, msgPropertyJoinColumns_, msgPropertyColumns_
 * and msgColumnProperties_ decide which columns are selected and how returned columns map back to
 * properties. The remaining helpers read folder criteria out of filter expression trees and
 * flatten a folder hierarchy.
 */
using Microsoft.Win32;
using Velnelin.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Security.Principal;
using System.Text;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		/// <summary>
		/// Loads every message of the folder named by the filter's FolderId equality and attaches
		/// each one to that folder. It returns an empty collection when no folder can be resolved
		/// or the folder has no message rows. Long reads call shell.Yield every 50 rows.
		/// </summary>
		IMessageCollection LoadMessageCollectionImplEx(IUser owner, IDataFilter filter, IMessageCollection collectionToUpdate, IPersistenceTransaction transaction)
		{
			IShellShim shell = Context.Shell;
			int start = Environment.TickCount;
			IDataProvider provider = Context.GetDataProviderFor<IDataProvider>(typeof(IMessage));
			IPropertyDescriptorCollection properties = provider.PropertyDescriptors;

			// An empty property list means all descriptor properties are wanted; the names are
			// added to the caller's filter itself, so the filter stays filled after this call.
			if (filter.Properties.Empty)
			{
				foreach (IPropertyDescriptor descriptor in properties)
				{
					filter.Properties.Add(descriptor.Name);
				}
			}

			// If any descriptor property was left out of the filter, every loaded message is
			// flagged Partial below.
			bool noBody = false;
			foreach (IPropertyDescriptor descriptor in properties)
			{
				if (filter.Properties.IndexOf(descriptor.Name) == -1)
				{
					noBody = true;
					break;
				}
			}
			
			// Null unless the filter is an IQueryDataFilter whose whole expression is a FolderId
			// equality.
			IFolder folder = GetSourceFolder(filter as IQueryDataFilter);
			if (folder == null)
			{
				Debug.Assert(false, "No folder was specified");
				return new MessageCollection();
			}

			int z = Environment.TickCount;
			// Existing message children are cleared before the rows are re-added through
			// folder.Items.Add, so repeated loads do not stack copies.
			folder.ClearChilden(typeof(IMessage));

			z = Environment.TickCount;
			List<Guid> itemIds = new List<Guid>();
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT\n");
			sb.Append("\tFolderItems.ItemId\n");
			sb.Append("FROM\n");
			sb.Append("\tFolderItems\n");
			sb.Append("WHERE\n");
			sb.AppendFormat("\tFolderItems.ItemKind = {0}\n", 0);
			sb.Append("AND\n");
			// The folder id is embedded in the SQL text as a quoted literal, not passed as a
			// parameter.
			sb.AppendFormat("\tFolderItems.FolderId = '{0}'\n", Utility.IdToString(folder.DataId));

			int count = 0;
			using (IDbCommand cmd = BuildDynamicSql(transaction, sb.ToString()))
			{
				using (IDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						Guid itemId = dr.GetGuid(0);
						itemIds.Add(itemId);

						// The pre-increment makes the first yield fall after row 50, then after
						// rows 100, 150 and so on.
						if (((count = count + 1) % 50) == 0)
						{
							shell.Yield();
						}
					}
				}
			}

			// The folder stays cleared when it has no rows.
			if (itemIds.Count == 0)
			{
				return new MessageCollection();
			}

			z = Environment.TickCount;
			// columns and tables serve only as sets to drop duplicates; bDup just receives the
			// unused out value.
			Dictionary<string, bool> columns = new Dictionary<string, bool>();
			Dictionary<string, bool> tables = new Dictionary<string, bool>();
			List<string> sets = new List<string>();
			List<Tripplet<string, string, string[]>> joins = new List<Tripplet<string, string, string[]>>();
			bool bDup = false;

			// MessageId is always the first selected column, and the readers below rely on it
			// sitting at ordinal 0.
			sets.Add("Messages.MessageId");
			foreach (string propertyName in filter.Properties)
			{
				string table = null;
				// A join table is added once, by the first property that maps to it, and its
				// column list comes from that property's msgPropertyJoinColumns_ entry. For
				// example, if two properties both map to MessageHeaders, only the first one's
				// columns are selected.
				if (msgPropertyJoinTables_.TryGetValue(propertyName, out table))
				{
					if (tables.TryGetValue(table, out bDup) == false)
					{
						string joinStmt = String.Format(@"INNER JOIN
	{0}
ON
	{0}.[MessageId] = Messages.[MessageId]
", table);
						tables[table] = true;

						string[] tripletColumns = msgPropertyJoinColumns_[propertyName];
						string[] tripletSets = new string[tripletColumns.Length];
						for (int c = 0; c < tripletColumns.Length; c++)
						{
							string columnName = tripletColumns[c];
							string set = String.Format("{0}.[{1}]", table, columnName);
							tripletSets[c] = set;
						}
						Tripplet<string, string, string[]> tripplet = new Tripplet<string, string, string[]>(table, joinStmt, tripletSets);
						joins.Add(tripplet);
					}
				}
				else
				{
					string column = null;
					// A property found in neither map is skipped without error.
					if (msgPropertyColumns_.TryGetValue(propertyName, out column))
					{
						string set = String.Format("Messages.[{0}]", column);
						if (columns.TryGetValue(set, out bDup) == false)
						{
							sets.Add(set);
							columns[set] = true;
						}
					}
				}
			}

			// This WHERE text is reused by every join query below, so each query covers the same
			// set of message ids.
			StringBuilder wb = new StringBuilder();
			wb.Append("WHERE\n");
			wb.Append("\tMessages.[MessageId] IN\n");
			wb.Append("\t(\n");
			wb.Append(BuildList(itemIds, true).ToString());
			wb.Append("\t)\n");

			StringBuilder qb = new StringBuilder();
			qb.Append("SELECT\n");
			qb.Append(BuildList(sets, false).ToString());
			qb.Append("FROM\n");
			qb.Append("\tMessages\n");
			qb.Append(wb.ToString());
			qb.Append("\n");

			z = Environment.TickCount;

			count = 0;
			Dictionary<Guid, Message> messages = new Dictionary<Guid, Message>();
			using (IDbCommand cmd = BuildDynamicSql(transaction, qb.ToString()))
			{
				using (IDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						Message msg = new Message();
						
						Guid dataId = dr.GetGuid(0);
						InitializeDataItem(msg, dataId);

						if (noBody)
						{
							msg.Flags |= DataItemFlags.Partial;
						}

						// Ordinal 0 is the id, so mapping starts at 1. Any column other than the
						// two recipient columns must be a key in msgColumnProperties_, or the
						// indexer throws KeyNotFoundException.
						for (int ix = 1; ix < dr.FieldCount; ix++)
						{
							string name = dr.GetName(ix);

							if (name == "FromRecipient")
							{
								msg.FromHeader.HeaderValue = dr.GetString(ix);
							}
							else if (name == "SenderRecipient")
							{
								// A null or empty sender clears Sender entirely rather than
								// leaving an empty sender header.
								string value = dr.IsDBNull(ix) ? null : dr.GetString(ix);
								if (value == null || value.Length == 0)
								{
									msg.Sender = null;
								}
								else
								{
									msg.SenderHeader.HeaderValue = value;
								}
							}
							else
							{
								string propName = msgColumnProperties_[name];
								object val = dr.GetValue(ix);

								IPropertyValues container = msg[propName].Values;
								// Each property keeps a single value: the first slot is added or
								// overwritten.
								if (container.Empty)
								{
									container.Add(val);
								}
								else
								{
									container[0] = val;
								}
							}
						}

						folder.Items.Add(msg);
						IMessageOwnerCollection owners = msg.OwnerFolders;
						// A fresh message gets this folder as its owner; otherwise the asserts
						// expect exactly this one folder.
						if (owners.Empty)
						{
							owners.Add(folder);
						}
						else
						{
							Debug.Assert(owners.Count == 1);
							Debug.Assert(folder.DataId == owners[0].DataId);
						}
						// Dictionary.Add throws ArgumentException if the same MessageId comes back
						// twice.
						messages.Add(dataId, msg);

						if (((count = count + 1) % 50) == 0)
						{
							shell.Yield();
						}
					}
				}
			}

			/*
			 * Do some additional joins to get any additional required properties
			 */
			z = Environment.TickCount;
			// One query runs per distinct join table. qb is emptied and rebuilt from the same
			// header and the shared WHERE clause.
			for (int qNdx = 0; qNdx < joins.Count; qNdx++)
			{
				qb.Length = 0;

				Tripplet<string, string, string[]> join = joins[qNdx];
				qb.Append("SELECT\n");
				qb.Append("\tMessages.[MessageId],\n");
				string[] tripletSets = join.Third;
				qb.Append(BuildList(tripletSets, false));
				qb.Append("FROM\n");
				qb.Append("\tMessages\n");
				qb.Append(join.Second);
				qb.Append(wb.ToString());
				qb.Append("\n");

				using (IDbCommand cmd = BuildDynamicSql(transaction, qb.ToString()))
				{
					using (IDataReader dr = cmd.ExecuteReader())
					{
						count = 0;
						while (dr.Read())
						{
							Guid dataId = dr.GetGuid(0);
							// Every id the join returns is within the same id list as the main
							// query, so the lookup expects that message to be present from the
							// first pass.
							Message msg = messages[dataId];

							string table = join.First;
							// The table name selects how ordinals 1 and up are read; they follow
							// the column order stored for that table when the join was built.
							if (table == "MessageRecipients")
							{
								Guid recipientId = dr.GetGuid(1);
								MessageRecipientKind kind = (MessageRecipientKind)dr.GetInt32(2);
								string address = dr.GetString(3);

								// Each recipient row is written to the header for its kind. Kinds
								// other than To, Cc and Bcc are ignored.
								switch (kind)
								{
									case MessageRecipientKind.To:
										msg.ToHeader.HeaderValue = address;
										break;

									case MessageRecipientKind.Cc:
										msg.CcHeader.HeaderValue = address;
										break;

									case MessageRecipientKind.Bcc:
										msg.BccHeader.HeaderValue = address;
										break;
								}
							}
							else if (table == "MessageContents")
							{
								Guid contentId = dr.GetGuid(1);
								string formatName = dr.GetString(2);
								int bytes = dr.GetInt32(3);
								byte[] text;
								string body;
								// A zero or negative length gives an empty body and avoids
								// allocating a buffer of that size; a negative size would throw.
								if (bytes <= 0)
								{
									body = "";
								}
								else
								{
									text = new byte[bytes];
									// Column 3 holds the byte count, and column 4's bytes are
									// decoded as UTF-8 using that count.
									long read = dr.GetBytes(4, 0, text, 0, bytes);
									body = Encoding.UTF8.GetString(text, 0, bytes);
								}
								msg.Contents.Add(new MessageContent(formatName, body));
							}
							else if (table == "MessageAttachments")
							{
								// ReadMessageAttachment reads the attachment fields starting at
								// ordinal 1.
								IMessageAttachment attachment = ReadMessageAttachment(dr, 1, false);
								msg.Attachments.Add(attachment);
							}
							else if (table == "MessageHeaders")
							{
								Guid headerId = dr.GetGuid(1);
								string name = dr.GetString(2);
								int bytes = dr.GetInt32(3);
								byte[] text = new byte[bytes];
								long read = dr.GetBytes(4, 0, text, 0, bytes);
								string value = Encoding.UTF8.GetString(text, 0, bytes);

								// The stored name is passed for both name arguments of the header.
								IMessageHeader header = new MessageHeader(name, name, value);
								InitializeDataItem(header, headerId);

								msg.Headers.Add(header);
							}

							if (((count = count + 1) % 50) == 0)
							{
								shell.Yield();
							}
						}
					}
				}
			}

			IMessageCollection msgs = new MessageCollection();
			foreach (Message msg in messages.Values)
			{
				msgs.Add(msg);
			}

			// Traces the total elapsed milliseconds, measured from start.
			Trace.WriteLine(String.Format("LoadMessageCollectionImpl - {0}", Environment.TickCount - start));

			return msgs;
		}

		/// <summary>
		/// Marks the shell as busy for the load; finally clears the flag even if the load throws.
		/// </summary>
		IMessage LoadMessageImpl(Guid dataId, IPersistenceTransaction transaction)
		{
			IShellShim shell = Context.Shell;
			shell.OperationInProgress = true;
			try
			{
				return LoadMessageImplEx(dataId, transaction);
			}
			finally
			{
				shell.OperationInProgress = false;
			}
		}

		/// <summary>
		/// Loads one message with every descriptor property. It returns null when no row matches
		/// and throws InvalidOperationException when more than one does. The query building mirrors
		/// the collection load but filters on a single id.
		/// </summary>
		IMessage LoadMessageImplEx(Guid dataId, IPersistenceTransaction transaction)
		{
			IShellShim shell = Context.Shell;
			IDataProvider provider = Context.GetDataProviderFor<IDataProvider>(typeof(IMessage));
			IPropertyDescriptorCollection properties = provider.PropertyDescriptors;
			
			IDataFilter filter = new Velnelin.Core.DataFilter(properties, false);
			Dictionary<string, bool> columns = new Dictionary<string, bool>();
			Dictionary<string, bool> tables = new Dictionary<string, bool>();
			List<string> sets = new List<string>();
			List<string> dynamics = new List<string>();
			List<Tripplet<string, string, string[]>> joins = new List<Tripplet<string,string,string[]>>();
			bool bDup = false;

			sets.Add("Messages.MessageId");
			foreach (string propertyName in filter.Properties)
			{
				string table = null;
				if (msgPropertyJoinTables_.TryGetValue(propertyName, out table))
				{
					if (tables.TryGetValue(table, out bDup) == false)
					{
						string joinStmt = String.Format(@"INNER JOIN
	{0}
ON
	{0}.MessageId = Messages.MessageId
", table);
						tables[table] = true;

						string[] tripletColumns = msgPropertyJoinColumns_[propertyName];
						string[] tripletSets = new string[tripletColumns.Length];
						for (int c = 0; c < tripletColumns.Length; c++)
						{
							string columnName = tripletColumns[c];
							string set = String.Format("{0}.[{1}]", table, columnName);
							tripletSets[c] = set;
						}
						Tripplet<string, string, string[]> tripplet = new Tripplet<string, string, string[]>(table, joinStmt, tripletSets);
						joins.Add(tripplet);
					}
				}
				else
				{
					string column = null;
					if (msgPropertyColumns_.TryGetValue(propertyName, out column))
					{
						string set = String.Format("Messages.[{0}]", column);
						if (columns.TryGetValue(set, out bDup) == false)
						{
							sets.Add(set);
							columns[set] = true;
						}
					}
				}
			}

			StringBuilder wb = new StringBuilder();
			wb.Append("WHERE\n");
			// Single-id filter, shared by the main query and every join query.
			wb.AppendFormat("\tMessages.MessageId = '{0}'\n", Utility.IdToString(dataId));

			StringBuilder qb = new StringBuilder();
			qb.Append("SELECT\n");
			qb.Append(BuildList(sets, false).ToString());
			qb.Append("FROM\n");
			qb.Append("\tMessages\n");
			qb.Append(wb.ToString());
			qb.Append("\n");

			Dictionary<Guid, Message> messages = new Dictionary<Guid, Message>();
			using (IDbCommand cmd = BuildDynamicSql(transaction, qb.ToString()))
			{
				using (IDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						// Yields on every row rather than every 50th, since at most one main row
						// is expected.
						shell.Yield();

						Message msg = new Message();

						Guid dataIdCheck = dr.GetGuid(0);
						InitializeDataItem(msg, dataIdCheck);

						for (int ix = 1; ix < dr.FieldCount; ix++)
						{
							string name = dr.GetName(ix);

							if (name == "FromRecipient")
							{
								msg.FromHeader.HeaderValue = dr.GetString(ix);
							}
							else if (name == "SenderRecipient")
							{
								string value = dr.IsDBNull(ix) ? null : dr.GetString(ix);
								if (value == null || value.Length == 0)
								{
									msg.Sender = null;
								}
								else
								{
									msg.SenderHeader.HeaderValue = value;
								}
							}
							else
							{
								string propName = msgColumnProperties_[name];
								object val = dr.GetValue(ix);

								IPropertyValues container = msg[propName].Values;
								if (container.Empty)
								{
									container.Add(val);
								}
								else
								{
									container[0] = val;
								}
							}
						}

						messages.Add(dataIdCheck, msg);
					}
				}
			}

			// Checked before the joins, so the join loop only runs for exactly one message.
			if (messages.Count == 0)
			{
				return null;
			}
			else if (messages.Count > 1)
			{
				string text = String.Format("{0} messages found w/ data Id {1}", messages.Count, Utility.IdToString(dataId));
				throw new InvalidOperationException(text);
			}

			for (int j = 0; j < joins.Count; j++)
			{
				qb.Length = 0;

				Tripplet<string, string, string[]> join = joins[j];
				qb.Append("SELECT\n");
				qb.Append("\tMessages.MessageId,\n");
				string[] tripletSets = join.Third;
				qb.Append(BuildList(tripletSets, false));
				qb.Append("FROM\n");
				qb.Append("\tMessages\n");
				qb.Append(join.Second);
				qb.Append(wb.ToString());
				qb.Append("\n");

				using (IDbCommand cmd = BuildDynamicSql(transaction, qb.ToString()))
				{
					using (IDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							shell.Yield();

							Guid mailId = dr.GetGuid(0);
							Message msg = messages[mailId];

							string table = join.First;
							if (table == "MessageRecipients")
							{
								Guid recipientId = dr.GetGuid(1);
								MessageRecipientKind kind = (MessageRecipientKind)dr.GetInt32(2);
								string address = dr.GetString(3);

								switch (kind)
								{
									case MessageRecipientKind.To:
										msg.ToHeader.HeaderValue = address;
										break;

									case MessageRecipientKind.Cc:
										msg.CcHeader.HeaderValue = address;
										break;

									case MessageRecipientKind.Bcc:
										msg.BccHeader.HeaderValue = address;
										break;
								}
							}
							else if (table == "MessageContents")
							{
								Guid contentId = dr.GetGuid(1);
								string formatName = dr.GetString(2);
								int bytes = dr.GetInt32(3);
								byte[] text = new byte[bytes];
								long read = dr.GetBytes(4, 0, text, 0, bytes);
								string body = Encoding.UTF8.GetString(text, 0, bytes);

								msg.Contents.Add(new MessageContent(formatName, body));
							}
							else if (table == "MessageAttachments")
							{
								IMessageAttachment attachment = ReadMessageAttachment(dr, 1, false);
								msg.Attachments.Add(attachment);
							}
							else if (table == "MessageHeaders")
							{
								Guid headerId = dr.GetGuid(1);
								string name = dr.GetString(2);
								int bytes = dr.GetInt32(3);
								byte[] text = new byte[bytes];
								long read = dr.GetBytes(4, 0, text, 0, bytes);
								string value = Encoding.UTF8.GetString(text, 0, bytes);

								IMessageHeader header = new MessageHeader(name, name, value);
								InitializeDataItem(header, headerId);

								msg.Headers.Add(header);
							}
						}
					}
				}
			}

			// The requested id is the lookup key, and the count check above ensures there was
			// exactly one row to store.
			return messages[dataId];
		}

		/// <summary>
		/// Resolves a folder only when the whole expression is one equality with a property node on
		/// the left named FolderId and a string value on the right. For example, FolderId =
		/// "&lt;id&gt;" is converted with Utility.StringToId and looked up through
		/// FolderManager.Instance. Any other shape returns null, though the casts throw
		/// InvalidCastException if the equality's sides are not property and value nodes.
		/// </summary>
		IFolder GetSourceFolder(IQueryDataFilter filter)
		{
			if (filter == null || filter.Expression == null)
			{
				return null;
			}

			IExpressionNode expr = filter.Expression;
			IEqualNode eq = expr as IEqualNode;
			if (eq == null)
			{
				return null;
			}

			string propName = ((IPropertyNode)eq.Left).Property;
			if (propName != "FolderId")
			{
				return null;
			}

			string folderId = (string)((IValueNode)eq.Right).Value;
			return FolderManager.Instance.GetFolder(Utility.StringToId(folderId));
		}

		/// <summary>
		/// Depth-first, parent before children: a folder is appended before any of its subfolders,
		/// and non-folder items are skipped.
		/// </summary>
		void FlattenFolders(IFolder folder, List<IFolder> flattenedFolders)
		{
			flattenedFolders.Add(folder);

			foreach (IDataItem child in folder.Items)
			{
				if (child is IFolder)
				{
					FlattenFolders(child as IFolder, flattenedFolders);
				}
			}
		}

		/// <summary>
		/// Collects folder criteria from a tree of OR-joined equalities into the three lists. For
		/// example, FolderKind = 3 OR FolderName = "A" adds 3 to kinds and "A" to names. AND nodes
		/// and other node types end the walk for that branch, and equalities on other properties
		/// add nothing.
		/// </summary>
		void CollectFolderCriteria(IExpressionNode expression, List<string> names, List<Guid> ids, List<int> kinds)
		{
			if (expression == null)
			{
				return;
			}

			IOrNode or = expression as IOrNode;
			if (or != null)
			{
				CollectFolderCriteria(or.Left, names, ids, kinds);
				CollectFolderCriteria(or.Right, names, ids, kinds);
				return;
			}

			IEqualNode eq = expression as IEqualNode;
			if (eq == null)
			{
				return;
			}

			string by = ((IPropertyNode)eq.Left).Property;
			if (by == "FolderId")
			{
				ids.Add(Utility.StringToId((string)((IValueNode)eq.Right).Value));
			}
			else if (by == "FolderKind")
			{
				kinds.Add(Convert.ToInt32(((IValueNode)eq.Right).Value));
			}
			else if (by == "FolderName")
			{
				names.Add((string)((IValueNode)eq.Right).Value);
			}
		}

		/// <summary>
		/// Returns true if any property node anywhere under binary nodes names FolderId, FolderKind
		/// or FolderName. Unlike CollectFolderCriteria, it descends into every binary node, not
		/// just OR nodes.
		/// </summary>
		bool ContainsFolderCriteria(IExpressionNode expression)
		{
			IBinaryNode bi = expression as IBinaryNode;
			if (bi != null)
			{
				return ContainsFolderCriteria(bi.Left) || ContainsFolderCriteria(bi.Right);
			}
			else if (expression is IPropertyNode)
			{
				IPropertyNode pr = expression as IPropertyNode;
				string propName = pr.Property;
				return (propName == "FolderId" || propName == "FolderKind" || propName == "FolderName");
			}
			return false;
		}
	}
}
