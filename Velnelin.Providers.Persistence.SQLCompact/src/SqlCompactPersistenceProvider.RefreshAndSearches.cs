/*
 * Reads and writes message data, attachments, users and saved searches for a SQL Compact store.
 * Each call sends either dynamic SQL or a named procedure through BuildDynamicSql or
 * BuildProcedure on the caller's transaction. A message refresh runs one query against Messages
 * for plain columns, then one query per joined table. The class's property-to-column maps decide
 * what each query selects and which message property each result column goes back to. Saved
 * searches are stored as a search row plus one row per condition, and loading rebuilds them by
 * resolving provider, template and condition ids through the plugin context.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider :
		PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		#region Refresh

		/// <summary>
		/// Refreshes only the properties named in filter. Plain Messages columns come back in one
		/// query, and each join table mapped to a requested property adds a subquery whose rows
		/// rebuild recipients, contents, attachments or headers. The method ends by setting or
		/// clearing the Partial flag. It throws InvalidOperationException when no Messages row
		/// matches the message's id.
		/// </summary>
		private void RefreshMessageImpl(Message message, IDataFilter filter, IPersistenceTransaction transaction)
		{
			IStringCollection partialProperties = filter.Properties;
			// An empty filter returns at once, so neither the message nor its Partial flag is
			// changed.
			if (partialProperties.Count == 0)
				return;

			IPropertyDescriptorCollection descriptors = MessageProvider.PropertyDescriptors;

			// if we don't refresh all the properties, the message is flagged accordingly
			bool propertiesFetched = false;
			// Partial is needed as soon as any known descriptor is missing from the filter; e.g.
			// descriptors A and B with a filter of only A set propertiesFetched when the loop
			// reaches B, and the loop stops there.
			foreach (IPropertyDescriptor descriptor in descriptors)
			{
				if (filter.Properties.IndexOf(descriptor.Name) == -1)
				{
					propertiesFetched = true;
					break;
				}
			}

			// we need to make 2 queries: the first returns all single value columns
			// as all these are variable on the same table

			Dictionary<string, bool> useColumns = new Dictionary<string, bool>();
			// Keys are join table names already queued, so each table gets a single subquery
			// however many requested properties map to it.
			Dictionary<string, bool> joinTables = new Dictionary<string, bool>();

			List<string> messageColumns = new List<string>();
			List<string> messageJoinColumns = new List<string>();
			// Each entry holds the join table name, its INNER JOIN clause and the table-qualified
			// column list; the table name later decides how the rows are decoded.
			List<Tripplet<string, string, string []>> subQueries = new List<Tripplet<string, string, string []>>();

			bool useJoinTable = false;

			// MessageId is always column 0, so the read loop below starts at index 1.
			messageColumns.Add("Messages.MessageId");

			foreach (string propertyName in partialProperties)
			{
				string joinTable = null;

				// Properties found in the join-table map go to subqueries, the rest are looked up
				// as plain Messages columns, and a name found in neither map is skipped.
				if (msgPropertyJoinTables_.TryGetValue(propertyName, out joinTable) == true)
				{
					//
					// We need to join another table
					//
					if (joinTables.TryGetValue(joinTable, out useJoinTable) == false)
					{
						string joinTableSql = string.Format(
							"INNER JOIN\n\t{0}\nON\n\t{0}.MessageId = Messages.MessageId\n",
							joinTable);

						joinTables[joinTable] = true;

						// The columns come from the first property that maps to this table; later
						// properties mapped to the same table add nothing, because the table is
						// already recorded in joinTables.
						string [] columns = msgPropertyJoinColumns_[propertyName];
						string [] columnNames = new string [columns.Length];

						for (int i = 0; i < columns.Length; ++i)
						{
							string columnName = columns[i];

							string fullColumnName = string.Format("{0}.[{1}]", joinTable, columnName);
							columnNames[i] = fullColumnName;
						}
						
						subQueries.Add(new Tripplet<string, string, string []>(joinTable, joinTableSql, columnNames));
					}
				}
				else
				{
					//
					// Use a column on the same table
					//
					string columnName = null;

					if (msgPropertyColumns_.TryGetValue(propertyName, out columnName) == true)
					{
						string fullColumnName = string.Format("Messages.[{0}]", columnName);

						// Two properties that share a column add it only once.
						if (useColumns.TryGetValue(fullColumnName, out useJoinTable) == false)
						{
							messageColumns.Add(fullColumnName);
							useColumns[fullColumnName] = true;
						}
					}
				}
			}

			// The WHERE clause is built once and reused by the first query and by every join
			// subquery.
			StringBuilder conditionSql = new StringBuilder();
			conditionSql.Append("WHERE\n");
			conditionSql.AppendFormat(
				"\tMessages.MessageId = '{0}'\n",
				Utility.IdToString(message.DataId));
			
			StringBuilder sql = new StringBuilder();
			
			sql.Append("SELECT\n");
			// For example, a filter holding one property mapped to column C produces a query that
			// selects Messages.MessageId and Messages.[C] from Messages for this message id.
			sql.Append(BuildList<string>(messageColumns, false).ToString());
			sql.Append("FROM\n");
			sql.Append("\tMessages\n");
			sql.Append(conditionSql.ToString());
			sql.Append("\n");

			using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
			using (IDataReader reader = cmd.ExecuteReader())
			{
				bool result = reader.Read();

				if (result == false)
				{
					// A missing row stops the refresh before any property or collection of the
					// message has been touched.
					throw new InvalidOperationException();
				}

				Guid messageId = reader.GetGuid(0);

				for (int i = 1; i < reader.FieldCount; ++i)
				{
					// The lookup in msgColumnProperties_ below uses the bare column name that the
					// reader reports.
					string columnName = reader.GetName(i);
					
					// message headers from and sender are a single field
					if (columnName == "FromRecipient")
					{
						message.FromHeader.HeaderValue = reader.GetString(i);
						continue;
					}
					else
					if (columnName == "SenderRecipient")
					{
						// An empty sender value leaves the existing sender header as it is,
						// whereas the from value is always written.
						string value = reader.GetString(i);
						if (value.Length > 0)
						{
							message.SenderHeader.HeaderValue = value;
						}
						continue;
					}

					string propertyName = msgColumnProperties_[columnName];

					object value1 = reader.GetValue(i);

					// These properties are treated as single-valued: the first stored value is
					// replaced, or it is added when the property holds none yet.
					IPropertyValues config = message[propertyName].Values;

					if (config.Empty == true)
					{
						config.Add(value1);
					}
					else
					{
						config[0] = value1;
					}
				}
				
			} // read SQL columns
			
			//////////////////////////////////////////////////////////////////////////
			// recipients, contents, attachments data

			bool clearRecipientsOnce = message.HasTo || message.HasCc || message.HasBcc;
			// Each collection is cleared just before the first row of its table is applied, and
			// only if it held items before the refresh; a subquery that returns no rows leaves the
			// old items in place.
			bool clearContentsOnce = message.HasContents;
			bool clearAttachmentsOnce = message.HasAttachments;
			bool clearHeadersOnce = message.HasHeaders;

			for (int i = 0; i < subQueries.Count; ++i)
			{
				// Resetting Length lets the same builder be reused for each join query.
				sql.Length = 0;

				Tripplet<string, string, string []> tripplets = subQueries[i];

				sql.Append("SELECT\n");
				sql.Append("\tMessages.MessageId,\n");

				string [] columns = tripplets.Third;
				sql.Append(BuildList(columns,false));
				
				sql.Append("FROM\n");
				sql.Append("\tMessages\n");
				sql.Append(tripplets.Second);
				sql.Append(conditionSql.ToString());
				sql.Append("\n");

				using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						Guid messageId = reader.GetGuid(0);
						// The table name, not the column names, decides how the row is decoded,
						// and each branch reads fixed positions. The column list mapped for a
						// table must therefore match them; e.g. recipients expect id, kind and
						// address at positions 1 to 3.
						string tableName = tripplets.First;

						if (tableName == "MessageRecipients")
						{
							if (clearRecipientsOnce)
							{
								message.To.Clear();
								message.Cc.Clear();
								message.Bcc.Clear();

								clearRecipientsOnce = false; // only once
							}

							Guid recipientId = reader.GetGuid(1);
							// The stored integer is cast to the recipient kind; a value other than
							// To, Cc or Bcc matches no case and the row changes nothing.
							MessageRecipientKind kind = (MessageRecipientKind) reader.GetInt32(2);

							string address = reader.GetString(3);

							switch (kind)
							{
								case MessageRecipientKind.To: message.ToHeader.HeaderValue = address;
									break;
								case MessageRecipientKind.Cc: message.CcHeader.HeaderValue = address;
									break;
								case MessageRecipientKind.Bcc: message.BccHeader.HeaderValue = address;
									break;
							}
						}
						else
						if (tableName == "MessageContents")
						{
							if (clearContentsOnce)
							{
								message.Contents.Clear();
								clearContentsOnce = false; // only once
							}

							Guid contentId = reader.GetGuid(1);

							string contentKind = reader.GetString(2);
							int contentLength = reader.GetInt32(3);

							string contentString = string.Empty;
							// A length of zero skips the blob read and stores an empty string.
							if (contentLength > 0)
							{
								try
								{
									//
									// Turn content back to UTF8 string
									//
									byte [] buffer = new byte [contentLength];
									// Exactly contentLength bytes are requested from column 4 and
									// decoded as UTF-8. Any failure is logged and the content is
									// kept as an empty string, so one bad row doesn't abort the
									// refresh.
									long size = reader.GetBytes(4, 0, buffer, 0, contentLength);

									contentString = Encoding.UTF8.GetString(buffer,0,contentLength);
								}
								catch (Exception e)
								{
									contentString = string.Empty;
									BugTracker.Logger.ErrorFormat("Caught exception: {0}", e.ToString());
								}
							}

							message.Contents.Add(new MessageContent(contentKind, contentString));
						}
						else
						if (tableName == "MessageAttachments")
						{
							if (clearAttachmentsOnce)
							{
								message.Attachments.Clear();
								clearAttachmentsOnce = false; // only once
							}

							// Attachment columns start at offset 1, after MessageId, and the blob
							// is not read, so Data stays null until LoadMessageAttachmentImpl
							// fills it.
							IMessageAttachment attachment = ReadMessageAttachment(reader, 1, false);

							// update the collection without changing the collection's state
							message.Attachments.Add(attachment);
						}
						else
						if (tableName == "MessageHeaders")
						{
							if (clearHeadersOnce)
							{
								message.Headers.Clear();
								clearHeadersOnce = false; // only once
							}
						
							Guid headerId = reader.GetGuid(1);

							string headerName = reader.GetString(2);

							// The header blob in column 4 is decoded as UTF-8 using the stored
							// length, and a length of zero gives an empty value. The header name
							// is passed for both name arguments of MessageHeader.
							int length = reader.GetInt32(3);
							byte [] blobBuffer = new byte[length];
							long val = reader.GetBytes(4,0,blobBuffer,0,length);

							string headerValue = Encoding.UTF8.GetString(blobBuffer,0,length);

							IMessageHeader header = new MessageHeader(headerName, headerName, headerValue);
							InitializeDataItem(header, headerId);

							// update the collection without changing the collection's state
							message.Headers.Add(header);
						}
						else
						{
							// not loaded
						}
						
					} // while more rows
					
				} // read SQL columns

			} // for each join query

			// Partial records that some descriptor was outside the filter; a filter that covers
			// every descriptor clears the flag.
			if (propertiesFetched == true)
			{
				message.Flags |= DataItemFlags.Partial;
			}
			else
			{
				message.Flags &= ~DataItemFlags.Partial;
			}
		}

		#endregion Refresh

		#region Load / Save

		/// <summary>
		/// Fills Data of an attachment that was loaded without its bytes. The procedure's first row
		/// gives the length in column 0 and the bytes in column 1. When no row comes back, it
		/// throws InvalidOperationException and leaves Data unchanged.
		/// </summary>
		private void LoadMessageAttachmentImpl(IMessageAttachment attachment, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "LoadMessageAttachment"))
			{
				AddParam(cmd, "argMessageAttachmentId", attachment.DataId);

				using (IDataReader reader = cmd.ExecuteReader())
				{
					//
					// Attachment were created without data
					// we now load the attachment data into the attachment
					//

					bool result = reader.Read();

					if (result == false)
					{
						throw new System.InvalidOperationException();
					}

					int length = reader.GetInt32(0);

					byte [] buffer = new byte [length];
					long val = reader.GetBytes(1,0,buffer,0,length);

					attachment.Data = buffer;
				}
			}
		}

		/// <summary>
		/// Finds one attachment by message id and content id. loadAttachmentData picks the
		/// procedure that also returns the blob and tells ReadMessageAttachment to read it. Only
		/// the first row is used, and no row returns null.
		/// </summary>
		private IMessageAttachment LoadAttachmentImpl(IMessage message, string attachmentContentId, bool loadAttachmentData, IPersistenceTransaction transaction)
		{
			string procName = loadAttachmentData ?
				"LoadMessageAttachmentAndDataByMessageAndContentId" :
				"LoadMessageAttachmentByMessageAndContentId";

			using (IDbCommand cmd = BuildProcedure(transaction, procName))
			{
				AddParam(cmd, "argMessageId", message.DataId);
				AddParam(cmd, "argAttachmentContentId", attachmentContentId);

				using (IDataReader reader = cmd.ExecuteReader())
				{
					if (reader.Read() == true)
					{
						return ReadMessageAttachment(reader, 0, loadAttachmentData );
					}

					return null;
				}
			}
		}

		/// <summary>
		/// Builds an attachment from consecutive columns starting at fieldOffset: id, file name,
		/// content id, length, disposition and content type, plus the data blob when readData is
		/// true. Offset 0 fits the by-content-id procedures, and offset 1 fits refresh rows that
		/// lead with MessageId.
		/// </summary>
		private IMessageAttachment ReadMessageAttachment(IDataReader reader, int fieldOffset, bool readData)
		{
			// this is header related

			Guid messageAttachmentId = reader.GetGuid(fieldOffset);
			string attachmentFileName = reader.GetString(1 + fieldOffset);
			string attachmentContentId = reader.GetString(2 + fieldOffset);
			int attachmentLength = reader.GetInt32(3 + fieldOffset);

			// A null disposition becomes the out-of-range value -1, and a null content type stays
			// null.
			ContentDisposition contentDisposition =
				reader.IsDBNull(4 + fieldOffset) ? (ContentDisposition) (-1) :
					(ContentDisposition) reader.GetByte(4 + fieldOffset);

			string contentType =
				reader.IsDBNull(5 + fieldOffset) ? null :
					reader.GetString(5 + fieldOffset);

			// only load attachment when requested
			byte [] attachmentRawData = null;

			if (readData == true)
			{
				attachmentRawData = new byte[attachmentLength];
				// The buffer is sized from the stored length, so a stored length of zero yields an
				// empty array rather than null.
				long val = reader.GetBytes(6 + fieldOffset,0,attachmentRawData,0,attachmentLength);
			}

			IMessageAttachment attachment = new MessageAttachment(
				attachmentFileName, attachmentContentId, attachmentLength, 
				attachmentRawData, contentDisposition, contentType);

			InitializeDataItem(attachment,messageAttachmentId);

			return attachment;
		}
		#endregion  Load / Save

		/// <summary>
		/// Inserts the user row through UsersInsert with id, login, hashed password and full name;
		/// there is no update path here.
		/// </summary>
		private void SaveUserImpl(IUser user, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "UsersInsert"))
			{
				AddParam(cmd, "argUserId", user.DataId);

				AddParam(cmd, "argLogin", user.LoginName);
				AddParam(cmd, "argPasswordHash", user.HashedPassword);
	
				AddParam(cmd, "argFullName", user.UserName);

				cmd.ExecuteNonQuery();
			}
		}

		#region Search

		/// <summary>
		/// A new search gets its search row and all its condition rows inserted, while an existing
		/// one is updated only where its dirty flags say so.
		/// </summary>
		private void SaveSearchImpl(IUser owner, Velnelin.Core.Search.Search search, IPersistenceTransaction txn)
		{
			if (search.IsNew == true)
			{
				AddSearchImpl(owner, search, txn);
			}
			else
			{
				UpdateSearchImpl(search, txn);
			}

			// Flags are cleared only after the writes return, so an exception from either path
			// leaves the search still marked Dirty or New.
			search.Flags &= ~(DataItemFlags.Dirty | DataItemFlags.New);
			search.DirtyFlags = SearchDirtyFlags.None;
		}
		
		/// <summary>
		/// Stores the provider and template ids so that LoadSearchesImpl can find the template
		/// again; IsSystem is stored as 1 or 0.
		/// </summary>
		private void AddSearchImpl(IUser owner, Velnelin.Core.Search.Search search, IPersistenceTransaction txn)
		{
			using (IDbCommand cmd = BuildProcedure(txn, "SearchInsert"))
			{
				AddParam(cmd, "argId", search.DataId);
				AddParam(cmd, "argUserId", owner.DataId);
				AddParam(cmd, "argDisplayName", search.DisplayName);

				AddParam(cmd, "argProviderId", search.Template.Provider.Id);
				AddParam(cmd, "argTemplateId", search.Template.Id);

				AddParam(cmd, "argSystem", search.IsSystem == true ? 1 : 0);
				AddParam(cmd, "argSearchFlags", (int) search.SearchFlags);

				cmd.ExecuteNonQuery();
			}

			AddSearchDataImpl(search,txn);
		}

		private void UpdateSearchImpl(Velnelin.Core.Search.Search search, IPersistenceTransaction txn)
		{
			// Nothing is written unless the search is dirty. After that, the Core flag rewrites
			// the name and flags, and the Data flag rewrites the condition rows, each
			// independently of the other.
			if (search.Dirty == false)
				return;

			if ((search.DirtyFlags & SearchDirtyFlags.Core) != 0)
			{
				using (IDbCommand cmd = BuildProcedure(txn, "SearchUpdate"))
				{
					AddParam(cmd, "argId", search.DataId);
					AddParam(cmd, "argDisplayName", search.DisplayName);
					AddParam(cmd, "argSearchFlags", (int) search.SearchFlags);

					cmd.ExecuteNonQuery();
				}
			}

			if ((search.DirtyFlags & SearchDirtyFlags.Data) != 0)
			{
				UpdateSearchDataImpl(search,txn);
			}
		}

		/// <summary>
		/// One command is reused for all conditions. Its parameters are created once with
		/// placeholder values and overwritten before each ExecuteNonQuery.
		/// </summary>
		private void AddSearchDataImpl(Velnelin.Core.Search.Search search, IPersistenceTransaction txn)
		{
			ISearchData data = search.Data;

			using (IDbCommand cmd = BuildProcedure(txn, "SearchDataInsert"))
			{

			IDataParameter idParam = AddParam(cmd, "argId", Utility.NewId());
			IDataParameter searchIdParam = AddParam(cmd, "argSearchId", search.DataId);
			
			IDataParameter condIdParam = AddParam(cmd, "argCondId", Utility.NewId());
			IDataParameter fieldTypeParam = AddParam(cmd, "argFieldType", 0);
			IDataParameter optionsParam = AddParam(cmd, "argOptions", 0);
			IDataParameter matchTypeParam = AddParam(cmd, "argMatchType", 0);

			IDataParameter value1Param = AddParam(cmd, "argValue1", "");
			IDataParameter value2Param = AddParam(cmd, "argValue2", "");
			
			//
			// Default Data
			foreach (ISearchConditionData conditionData in data.Values)
			{
				// Conditions whose match type is Invalid are not stored at all.
				if (conditionData.Options.Type == MatchType.Invalid)
					continue;

				ISearchCondition condition = conditionData.Condition;
				
				string value1 = string.Empty, value2 = string.Empty;
				
				// Each field type encodes its data into up to two strings. For example, a Number
				// condition stores both numbers through Utility.NumberToString, a Boolean stores
				// its ToString text, and a field type not listed here stores two empty strings.
				switch (condition.Field.Type)
				{
					case SearchFieldType.Boolean:
						 value1 = ((BooleanSearchConditionData) conditionData).Boolean.ToString(); 
						 break;

					case SearchFieldType.DateTime:
					{
						DateSearchConditionData withDates = (DateSearchConditionData) conditionData;
						value1 = Utility.DateTimeToString(withDates.Date1);
						value2 = Utility.DateTimeToString(withDates.Date2);
						break;
					}
					
					case SearchFieldType.IdList:
						value1 = ((IdListSearchConditionData) conditionData).AsString;
						break;
						
					case SearchFieldType.Number:
					{
						NumericSearchConditionData withNumbers = (NumericSearchConditionData) conditionData;
						value1 = Utility.NumberToString(withNumbers.Number1);
						value2 = Utility.NumberToString(withNumbers.Number2);
						break;
					}
					
					case SearchFieldType.RelativeDateRange:
					{
						RelativeDateRangeSearchConditionData withRange = (RelativeDateRangeSearchConditionData) conditionData;
						value1 = Utility.NumberToString((int)withRange.UnitKind);
						value2 = Utility.NumberToString(withRange.Units);
						break;
					}
						
					case SearchFieldType.String: 
						value1 = ((StringSearchConditionData) conditionData).String;
						break;
						
					case SearchFieldType.Color:
						value1 = Utility.NumberToString(((ColorSearchConditionData) conditionData).Color);
						break;
				}

				// Ids are passed here as strings, while the search id parameter holds the Guid
				// value itself.
				idParam.Value = Utility.IdToString(conditionData.DataId);
				condIdParam.Value = Utility.IdToString(condition.Id);
				fieldTypeParam.Value = (int) condition.Field.Type;
				optionsParam.Value = (int) conditionData.Options.Options;
				matchTypeParam.Value = (int) conditionData.Options.Type;
				value1Param.Value = value1;
				value2Param.Value = value2;

				cmd.ExecuteNonQuery();
			}
			}
		}

		/// <summary>
		/// Rewrites the options, match type and values of each condition row, matched by the
		/// condition data's id. Field type and condition id are left as stored, and unlike the
		/// insert, no condition is skipped for an Invalid match type.
		/// </summary>
		private void UpdateSearchDataImpl(Velnelin.Core.Search.Search search, IPersistenceTransaction txn)
		{
			ISearchData data = search.Data;

			using (IDbCommand cmd = BuildProcedure(txn, "SearchDataUpdate"))
			{

			IDataParameter idParam = AddParam(cmd, "argId", Utility.NewId());
			IDataParameter optionsParam = AddParam(cmd, "argOptions", 0);
			IDataParameter matchTypeParam = AddParam(cmd, "argMatchType", 0);

			IDataParameter value1Param = AddParam(cmd, "argValue1", "");
			IDataParameter value2Param = AddParam(cmd, "argValue2", "");
			
			//
			// Default Data
			foreach (ISearchConditionData conditionData in data.Values)
			{
				ISearchCondition condition = conditionData.Condition;
				
				string value1 = string.Empty, value2 = string.Empty;
				
				switch (condition.Field.Type)
				{
					case SearchFieldType.Boolean:
						 value1 = ((BooleanSearchConditionData) conditionData).Boolean.ToString(); 
						 break;

					case SearchFieldType.DateTime:
					{
						DateSearchConditionData withDates = (DateSearchConditionData) conditionData;
						value1 = Utility.DateTimeToString(withDates.Date1);
						value2 = Utility.DateTimeToString(withDates.Date2);
						break;
					}
					
					case SearchFieldType.IdList:
						value1 = ((IdListSearchConditionData) conditionData).AsString;
						break;
						
					case SearchFieldType.Number:
					{
						NumericSearchConditionData withNumbers = (NumericSearchConditionData) conditionData;
						value1 = Utility.NumberToString(withNumbers.Number1);
						value2 = Utility.NumberToString(withNumbers.Number2);
						break;
					}
					
					case SearchFieldType.RelativeDateRange:
					{
						RelativeDateRangeSearchConditionData withRange = (RelativeDateRangeSearchConditionData) conditionData;
						value1 = Utility.NumberToString((int)withRange.UnitKind);
						value2 = Utility.NumberToString(withRange.Units);
						break;
					}
						
					case SearchFieldType.String: 
						value1 = ((StringSearchConditionData) conditionData).String;
						break;

					case SearchFieldType.Color:
						value1 = Utility.NumberToString(((ColorSearchConditionData) conditionData).Color);
						break;
				}

				idParam.Value = Utility.IdToString(conditionData.DataId);
				optionsParam.Value = (int) conditionData.Options.Options;
				matchTypeParam.Value = (int) conditionData.Options.Type;
				value1Param.Value = value1;
				value2Param.Value = value2;

				cmd.ExecuteNonQuery();
			}
			}
		}

		/// <summary>
		/// Removes the condition rows by search id first, then the search row itself, both on the
		/// same transaction.
		/// </summary>
		private void DeleteSearchImpl(Velnelin.Core.Search.Search search, IPersistenceTransaction txn)
		{
			using (IDbCommand cmd = BuildProcedure(txn, "SearchDataDelete"))
			{
				AddParam(cmd, "argSearchId", search.DataId);

				cmd.ExecuteNonQuery();
			}

			using (IDbCommand cmd = BuildProcedure(txn, "SearchDelete"))
			{
				AddParam(cmd, "argId", search.DataId);

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Loads the owner's searches in two passes: first the search rows, resolving provider and
		/// template for each, then the condition rows of every search kept. Searches whose provider
		/// plugin or template can't be found are dropped, and their condition rows are never read.
		/// </summary>
		private ISearchCollection LoadSearchesImpl(IUser owner, IPersistenceTransaction txn)
		{
			SearchCollection searches = new SearchCollection();
			
			// Providers are cached by id, so each plugin is looked up once per call.
			Dictionary<Guid, ISearchProvider> searchProviders = new Dictionary<Guid, ISearchProvider>();

			Dictionary<Guid, Velnelin.Core.Search.Search> idToSearch = new Dictionary<Guid, Velnelin.Core.Search.Search>();

			using (IDbCommand cmd = BuildProcedure(txn, "SearchesLoad"))
			{
				AddParam(cmd, "argUserId", owner.DataId);
 
				using (IDataReader reader = cmd.ExecuteReader())
				{
 					while (reader.Read() == true)
 					{
 						Guid searchId = reader.GetGuid(0);
						Guid providerId = reader.GetGuid(1);
						Guid templateId = reader.GetGuid(2);
						string displayName = reader.GetString(3);
						// Columns 4 and 5 are read through Convert, so any integer column width
						// works; any nonzero system value means true.
						bool isSystem = Convert.ToInt32(reader.GetValue(4)) == 0 ? false : true;
 						int searchFlags = Convert.ToInt32(reader.GetValue(5));

						ISearchProvider provider = null;

						if (searchProviders.TryGetValue(providerId,out provider) == false)
						{
							provider = Context.GetPlugin<ISearchProvider>(providerId);

							if (provider == null)
								continue; // no provider with that ID? how can this be...

							searchProviders.Add(providerId, provider);
						}

						ISearchTemplate template = provider.GetTemplate(templateId);

 						if (template == null)
						{
							// no such template, lost? migrated (i.e. new installation)?
							continue; 
						}

						Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(searchId,template,displayName,isSystem);
 						search.SearchFlags = (SearchFlags) searchFlags;
						search.Save = true;

						InitializeDataItem(search, searchId);

 						idToSearch.Add(searchId,search);
 					}
				}
			}
			
			if (idToSearch.Count == 0)
			{
				// no searches owned by user
				return searches;
			}

			using (IDbCommand cmd = BuildProcedure(txn, "SearchDataLoad"))
			{
				// One command is reused, with its search-id parameter reset for each search.
				IDataParameter searchIdParam = AddParam(cmd, "argSearchId", string.Empty);

				foreach (Guid keySearchId in idToSearch.Keys)
				{
					searchIdParam.Value = keySearchId;

					using (IDataReader reader = cmd.ExecuteReader())
					{
 						while (reader.Read() == true)
 						{
 							Guid dataId = reader.GetGuid(0);

							Guid condId = reader.GetGuid(1);
							SearchFieldType fieldType = (SearchFieldType)reader.GetInt32(2);
							MatchOptions opt = (MatchOptions)reader.GetInt32(3);
							MatchType matchType = (MatchType) reader.GetInt32(4);
							string value1 = reader.GetString(5);
							string value2 = reader.GetString(6);

							Velnelin.Core.Search.Search search = idToSearch[keySearchId];

							ISearchTemplate template = search.Template;

							// The condition is resolved from the search's own template, and Data
							// is keyed by that condition, so two rows for the same condition leave
							// only the last one.
							ISearchCondition searchCondition = template.Conditions.GetById(condId);

							SearchOptions options = new SearchOptions(matchType,opt);

							ISearchConditionData data = BuildSearchConditionData(
								Utility.IdToString(dataId),
								fieldType,
								searchCondition,
								options,
								value1,
								value2);

							InitializeDataItem(data, dataId);

							((Velnelin.Core.Search.Search) search).Data[searchCondition] = data;
						}
					}
				}
			}
	
			// The result follows the dictionary's enumeration order, which is not guaranteed to
			// match the order in which rows came from SearchesLoad.
			foreach (Velnelin.Core.Search.Search search in idToSearch.Values)
			{
				searches.Add(search);			}
			
			return searches;
		}

		#endregion Searchs
	}
}
