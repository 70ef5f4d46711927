/*
 * Runs a message search against the SQL Server Compact store in stages. The search's condition
 * data is sorted into one slot per field, each filled slot becomes a SQL clause joined by AND or
 * OR, and the matching message ids are inserted into MessageSearches under a fresh search id. A
 * select joined on that id builds Message objects into a dictionary keyed by id, and one query per
 * join table then adds recipients, contents, attachments and headers to them. A finally block
 * deletes the search id's rows. Two GetDateSearchSQL overloads turn a relative date range or a
 * junk-mail age into a between clause through GetDateBetweenSQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;

using System.Data.SqlServerCe;

using Velnelin.Core;
using Search = Velnelin.Core.Search;
using Configuration = Velnelin.Core.Configuration;

namespace Velnelin.Providers.Persistence.SQLCompact {
    public sealed partial class SqlCompactPersistenceProvider {
        // ATTN: Messing with this stuff might cause this function to work slower.
        private IMessageCollection SearchMessagesImplEx ( IUser owner, Search.ISearch search, IPersistenceTransaction transaction ) {
            // shell is used only to call Yield once every 50 rows in both reader loops below.
            IShellShim shell                                    = Context.Shell;

            // detect conditions
            Search.DateSearchConditionData dateSentDate         = null;
            // Each slot stays null unless the template has a condition for that field whose data
            // is in search.Data with a match type other than Invalid; a null slot adds no SQL for
            // that field.
            Search.DateSearchConditionData dateReceivedDate     = null;
            Search.StringSearchConditionData senderStr          = null;
            Search.StringSearchConditionData toCcBccStr         = null;
            Search.StringSearchConditionData contentsStr        = null;
            Search.StringSearchConditionData subjectStr         = null;
            Search.BooleanSearchConditionData hasAttachmentsBit = null;
            Search.BooleanSearchConditionData isUnreadBit       = null;
            Search.NumericSearchConditionData sizeNum           = null;
            Search.IdListSearchConditionData folders            = null;
            Search.StringSearchConditionData inResponseToStr    = null;
            Search.ColorSearchConditionData colorNum            = null;

            //
            // Pass 1: Load Defined Conditions
            //
            foreach(Search.ISearchCondition condition in search.Template.Conditions) {
                // A condition goes to the slot of its field. If the template holds two conditions
                // for one field, the later one overwrites the earlier. Conditions with no data, or
                // with MatchType.Invalid, fail every test and are ignored. Each cast throws
                // InvalidCastException if the data type does not match the field.
                Search.ISearchField field   = condition.Field;
                Search.ISearchConditionData conditionData = null;

                if(field == Search.MessageSearchFields.DateSent && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    dateSentDate = (Search.DateSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.DateReceived && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    dateReceivedDate = (Search.DateSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.AggregateSender && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    senderStr = (Search.StringSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.AggregateRecipients && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    toCcBccStr = (Search.StringSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.AggregateText && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    contentsStr = (Search.StringSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.InResponseTo && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    inResponseToStr = (Search.StringSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.Color && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    colorNum = (Search.ColorSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.Subject && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    subjectStr = (Search.StringSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.HasAttachments && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    hasAttachmentsBit = (Search.BooleanSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.IsUnread && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    isUnreadBit = (Search.BooleanSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.AttachmentSize && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    sizeNum = (Search.NumericSearchConditionData)conditionData;
                    continue;
                }
                if(field == Search.MessageSearchFields.Folders && search.Data.TryGetValue(condition, out conditionData) && conditionData.Options.Type != Search.MatchType.Invalid) {
                    folders = (Search.IdListSearchConditionData)conditionData;
                    continue;
                }
            }

            // OR means a message matching any active condition is found; the MatchAll flag
            // switches to AND, so every condition must hold.
            string opCode                                       = "OR";

            if((search.SearchFlags & Search.SearchFlags.MatchAll) != 0) {
                opCode = "AND";
            }

            // handle criteria
            string folderPredicate = "INNER JOIN\n\tFolderItems\nON\n\tFolderItems.[ItemId] = Messages.[MessageId]\n";
            // folderPredicate is always used, so each row carries a FolderId and a message in
            // several folders gives one row per folder; folderWhere is set only when a Folders
            // condition is present.
            string folderWhere                                  = null;
            string folderArgs                                   = null;

            if(folders != null) {
                // The id list built by BuildList goes inside IN (...), restricting rows to the
                // chosen folders.
                folderArgs                                      = BuildList(folders.List, true).ToString();
                folderWhere                                     = string.Format("FolderItems.[FolderId] IN ({0})\n", folderArgs);
            }

            // The message provider's property descriptors decide, through msgFilter.Properties,
            // which Messages columns and which join tables are read back.
            IDataProvider dataProvider                          = Context.GetDataProviderFor<IDataProvider>(typeof(IMessage));
            QueryDataFilter msgFilter                           = new QueryDataFilter(dataProvider.PropertyDescriptors, false);

            // msgCols and msgJoins act as sets that keep columns and join tables from being added
            // twice; msgColumns keeps the select order, msgjoins holds each join table's name,
            // JOIN text and qualified columns, and iter only receives unused out values.
            Dictionary<string, bool> msgCols                    = new Dictionary<string, bool>();
            Dictionary<string, bool> msgJoins                   = new Dictionary<string, bool>();
            List<string> msgColumns                             = new List<string>();
            List<string> dataFilterJoins                        = new List<string>();
            List<Tripplet<string, string, string[]>> msgjoins   = new List<Tripplet<string, string, string[]>>();
            bool iter                                           = false;

            // Select & Where Columns
            msgColumns.Add("Messages.[MessageId]");
            // MessageId and FolderId must stay at positions 0 and 1 because the reader reads them
            // by index and starts the property loop at index 2.
            msgColumns.Add("FolderItems.[FolderId]");
            foreach(string msgProp in msgFilter.Properties) {
                string table                                    = null;

                // A property mapped to a join table adds that table's JOIN once, however many
                // properties map to it; the columns come from the first such property seen. For
                // example, two properties that both map to MessageRecipients give one entry in
                // msgjoins.
                if(msgPropertyJoinTables_.TryGetValue(msgProp, out table)) {
                    if(msgJoins.TryGetValue(table, out iter) == false) {
                        string stmt                             = string.Format("INNER JOIN\n\t{0}\nON\n\t{0}.MessageId = Messages.MessageId\n", table);
                        msgJoins[table]                         = true;

                        string[] dbColumns                      = msgPropertyJoinColumns_[msgProp];
                        string[] qualColumns                    = new string[dbColumns.Length];

                        for(int i = 0; i < dbColumns.Length; i++) {
                            string dbColumn                     = dbColumns[i];
                            string qualDBColumn                 = string.Format("{0}.[{1}]", table, dbColumn);
                            qualColumns[i]                      = qualDBColumn;
                        }

                        msgjoins.Add(new Tripplet<string, string, string[]>(table, stmt, qualColumns));
                    }
                    continue;
                }

                string msgCol                                   = null;
                // A property mapped to a Messages column adds the qualified column once; a
                // property with neither mapping is skipped.
                if(msgPropertyColumns_.TryGetValue(msgProp, out msgCol)) {
                    string qualCol                              = string.Format("Messages.[{0}]", msgCol);
                    if(msgCols.TryGetValue(qualCol, out iter) == false) {
                        msgColumns.Add(qualCol);
                        msgCols[qualCol]                        = true;
                    }
                    continue;
                }
            }

            // Dictionary.Add throws if the key is already present, so this relies on the property
            // loop not having added the same qualified column.
            if(contentsStr != null) {
                msgColumns.Add("Messages.[FullText]");
                msgCols.Add    ("Messages.[FullText]", true);
            }
            if(colorNum != null) {
                msgColumns.Add("Messages.[Color]");
                msgCols.Add    ("Messages.[Color]", true);
            }

            // Each active condition is appended as its opCode, a newline and the clause; the
            // leading prefix is rewritten into WHERE further down.
            StringBuilder sqlWHERE = new StringBuilder();

            // attachments
            if(hasAttachmentsBit != null) {
                // The attachment flag and size are grouped in one parenthesized clause, e.g.
                // "OR\n\t(<flag> OR <size>\n)" when MatchAll is off. Size refers to
                // MessageAttachments, which is joined below only when either of these two
                // conditions is set.
                sqlWHERE.AppendFormat ("{0}\n\t({1}",
                    opCode,
                    GetBoolSearchSQL("Messages.[HasAttachments]", hasAttachmentsBit));

                if(sizeNum != null) {
                    sqlWHERE.AppendFormat (" {0} {1}\n",
                        opCode,
                        GetNumericSearchSQL("MessageAttachments.[Size]", sizeNum));
                }
                sqlWHERE.Append (")");
            } else if(sizeNum != null) {
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetNumericSearchSQL("MessageAttachments.[Size]", sizeNum));
            }

            // unread
            if(isUnreadBit != null) {
                if(isUnreadBit.Boolean) {
                    // A true Boolean matches rows whose lowest flag bit is clear; false matches
                    // rows where it is set.
                    sqlWHERE.AppendFormat ("{0}\n\t((Messages.Flags & 1) = 0)", opCode);
                } else {
                    sqlWHERE.AppendFormat ("{0}\n\t((Messages.Flags & 1) <> 0)", opCode);
                }
            }

            // sent
            if(dateSentDate != null) {
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetDateSearchSQL("Messages.[DateSent]", dateSentDate));
            }

            // received
            if(dateReceivedDate != null) {
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetDateSearchSQL("Messages.[DateReceived]", dateReceivedDate));
            }

            // sender*
            if(senderStr != null) {
                // The same string condition is tested on both FromRecipient and SenderRecipient,
                // and either one matching satisfies the sender clause.
                sqlWHERE.AppendFormat ("{0}\n\t({1} OR {2})\n",
                    opCode,
                    GetStringSearchSQL("Messages.[FromRecipient]", senderStr),
                    GetStringSearchSQL("Messages.[SenderRecipient]", senderStr));
            }

            // toCcBcc
            if(toCcBccStr != null) {
                // This clause refers to MessageRecipients, which is joined below only when
                // toCcBccStr is set.
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetStringSearchSQL("MessageRecipients.[Recipients]", toCcBccStr));
            }

            // contents
            if(contentsStr != null) {
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetStringSearchSQL("Messages.[FullText]", contentsStr));
            }

            // subject
            if(subjectStr != null) {
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetStringSearchSQL("Messages.[Subject]", subjectStr));
            }

            // in response to
            if(inResponseToStr != null) {
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetStringSearchSQL("Messages.[InResponseTo]", inResponseToStr));
            }

            // color
            if(colorNum != null) {
                sqlWHERE.AppendFormat ("{0}\n\t{1}\n",
                    opCode,
                    GetColorSearchSQL("Messages.[Color]", colorNum));
            }

            // The folder condition holds for every message found; the others are joined by opCode.
            if(sqlWHERE.Length > 0) {
                // The replace range covers only the first opCode.Length + 1 characters, so only
                // the leading separator becomes WHERE. With MatchAll and a folder list,
                // "AND\n\t<a>\nAND\n\t<b>" becomes "WHERE\nFolderItems.[FolderId] IN (...)\nAND
                // (\t<a>\nAND\n\t<b>", and the next line closes the parenthesis.
                sqlWHERE.Replace (string.Format("{0}\n", opCode), folderWhere == null ? "WHERE\n(" : "WHERE\n" + folderWhere + "AND (", 0, Math.Min(opCode.Length + 1, sqlWHERE.Length));
                sqlWHERE.Append (")\n");
            } else if(folderWhere != null) {
                // With only a folder condition, the folder test is the whole WHERE and no group is
                // opened.
                sqlWHERE.Append ("WHERE\n" + folderWhere);
            }

            // msgList holds every message built in stage 2, keyed by id; the join pass looks
            // messages up in it, and it is the source of the returned collection.
            Dictionary<Guid, Message> msgList                   = new Dictionary<Guid, Message>();

            // stage 1 - retrieve all messages
            string searchId = Utility.NewIdString();

            // Stage 1 inserts distinct (searchId, MessageId) pairs into MessageSearches. The later
            // selects join on these rows, so the filter is evaluated once, and the finally block
            // removes them by the same id.
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO MessageSearches\n");
            sql.AppendFormat ("SELECT DISTINCT '{0}', Messages.MessageId\n", searchId);
            sql.Append("FROM\n");
            sql.AppendFormat ("\tMessages {0}\n", folderPredicate);

            foreach(Tripplet<string, string, string[]> tripplet in msgjoins) {
                // An INNER JOIN drops messages with no row in the joined table, so only tables
                // named by an active condition are joined here.
                if(((hasAttachmentsBit != null || sizeNum != null) && tripplet.First == "MessageAttachments")
                    || (toCcBccStr != null && tripplet.First == "MessageRecipients")
                    || (contentsStr != null && tripplet.First == "MessageContents")) {
                    sql.Append(tripplet.Second);
                }
            }

            sql.Append(sqlWHERE.ToString());
            sql.Append("\n");

            using(IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString())) {
                cmd.ExecuteNonQuery();
            }

            // From here on, the WHERE text selects only this search's ids; both later queries
            // reuse it.
            sqlWHERE.Length = 0;
            sqlWHERE.AppendFormat("WHERE MessageSearches.SearchId = '{0}'", searchId);

            // List.Remove drops the first match and does nothing if the column is absent; these
            // columns are not read back into messages.
            msgColumns.Remove("Messages.[FullText]");
            msgColumns.Remove("Messages.[InResponseTo]");

            // The try block ensures that the finally block deletes this search's MessageSearches
            // rows even if reading throws or the empty result is returned early.
            try {
                //
                // Pass 3: Yield Messages
                //
                sql.Length = 0;
                sql.Append("SELECT\n");
                sql.Append(BuildList(msgColumns, false).ToString());
                sql.Append("FROM\n");
                // The FolderItems join is repeated so that column 1 holds a FolderId, the same way
                // as in stage 1.
                sql.AppendFormat ("\tMessages {0}\n", folderPredicate);
                sql.Append("\tINNER JOIN MessageSearches ON Messages.MessageId = MessageSearches.MessageId\n");

                // The stage 1 joins are repeated, and each can give several rows per message; the
                // ContainsKey check skips any repeats after the first row.
                foreach(Tripplet<string, string, string[]> tripplet in msgjoins) {
                    if(((hasAttachmentsBit != null || sizeNum != null) && tripplet.First == "MessageAttachments")
                        || (toCcBccStr != null && tripplet.First == "MessageRecipients")
                        || (contentsStr != null && tripplet.First == "MessageContents")) {
                        sql.Append(tripplet.Second);
                    }
                }

                sql.Append(sqlWHERE.ToString());
                sql.Append("\n");

                IFolderManager folderManager                    = FolderManager.Instance;
                // predictedFolders caches folders by id so that GetFolder runs once per distinct
                // folder; a null result is not cached, so a folder that is not found is looked up
                // again on each of its rows.
                Dictionary<Guid, IFolder> predictedFolders      = new Dictionary<Guid, IFolder>();

                using(IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                using(IDataReader result = cmd.ExecuteReader()) {
                    int rowCount = 0;
                    while(result.Read()) {
                        // The first row read for a message wins, so a message in two folders gets
                        // only that row's folder.
                        Guid msgId                              = result.GetGuid(0);

                        //
                        // Rule: [1] msgId can never occur twice
                        //
                        if(msgList.ContainsKey(msgId)) {
                            // we should NEVER get duplicate rows
                            continue;
                        }

                        //
                        // Create Message & Assign Folder
                        //
                        Message msg                             = new Message();

                        //
                        // Rule: [2] we wont join OwnerFolders, are we taking a performance hit?
                        //
                        msgList.Add(msgId, msg);

                        //
                        // Rule: [3] we have performance boosting measures for prediction
                        //
                        Guid folderId                           = result.GetGuid(1);

                        //
                        // Predict Folder for Performance Boost
                        //
                        IFolder msgFldr = null;
                        // A cache hit skips the folder manager.
                        if(predictedFolders.TryGetValue(folderId, out msgFldr) == false) {
                            msgFldr = folderManager.GetFolder(folderId);

                            if(msgFldr != null) {
                                predictedFolders.Add(folderId, msgFldr);
                            }
                        }

                        //
                        // Assign Folder; if valid
                        //
                        if(msgFldr != null) {
                            // A new Message is expected to have no owner folders; otherwise the
                            // debug asserts require exactly the same single folder.
                            IMessageOwnerCollection ownerFolders = msg.OwnerFolders;
                            if(ownerFolders.Empty) {
                                ownerFolders.Add(msgFldr);
                            } else {
                                // apposed to ownerFolders.Add/Remove ( performance )
                                Debug.Assert (ownerFolders.Count == 1);
                                Debug.Assert (msgFldr.DataId == ownerFolders[0].DataId);
                            }
                        }

                        // Columns from index 2 follow the msgColumns order, and each one is
                        // identified by the name the reader reports for it.
                        for   (int i = 2; i < result.FieldCount; i++) {
                            string name = result.GetName(i);

                            //
                            // From
                            //
                            if(name == "FromRecipient") {
                                ((MessageHeader)msg.FromHeader).HeaderValue = result.GetString(i);
                                continue;
                            }

                            //
                            // Sender
                            //
                            if(name == "SenderRecipient") {
                                // A NULL or empty sender sets msg.Sender to null instead of
                                // writing an empty header value.
                                string sender = result.IsDBNull(i) ? null : result.GetString(i);

                                if(sender == null || sender.Length == 0) {
                                    msg.Sender = null;
                                } else {
                                    ((MessageHeader)msg.SenderHeader).HeaderValue = sender;
                                }
                                continue;
                            }

                            //
                            // Handle Custom Properties
                            //
                            if(name != "FullText") {
                                // Every other column is mapped back to a property name through
                                // msgColumnProperties_, including Color when it was added; the
                                // indexer throws KeyNotFoundException for a name it lacks.
                                string msgProp = msgColumnProperties_[name];
                                //
                                // Normal Handling
                                //
                                object value = result.GetValue(i);

                                // Backwards Referencing from Prop -> Column
                                IPropertyValues values = ((PropertyContainer)msg)[msgProp].Values;
                                // The property keeps a single value: it is added if the list is
                                // empty, otherwise it replaces the first entry.
                                if(values.Empty)
                                    values.Add(value);
                                else
                                    values[0] = value;
                            }
                        }

                        // The message gets its id before it is flagged Complete.
                        InitializeDataItem(msg, msgId);

                        ((DataItem)msg).Flags |= DataItemFlags.Complete;

                        // Example: reading 120 rows yields twice, after rows 50 and 100.
                        if(++rowCount % 50 == 0) {
                            shell.Yield();
                        }
                    }
                }

                // When no message matched, the join queries are skipped; the finally block still
                // deletes the search rows.
                if(msgList.Count == 0) {
                    return new MessageCollection();
                }

                // Stage 3 runs one query for every table in msgjoins, not only the tables used by
                // conditions. Each query returns MessageId followed by that table's qualified
                // columns, limited to this search's ids, so the column positions read below follow
                // that table's configured column order.
                for(int i = 0; i < msgjoins.Count; i++) {
                    // Write SQL
                    sql.Length = 0;
                    Tripplet<string, string, string[]> tripplet = msgjoins[i];

                    sql.Append("SELECT\n");
                    sql.Append("\tMessages.[MessageId],\n");

                    string[] columns = tripplet.Third;
                    sql.Append(BuildList(columns, false));

                    sql.Append("FROM\n");
                    sql.Append("\tMessages\n");

                    sql.Append(tripplet.Second);

                    sql.Append("\tINNER JOIN MessageSearches ON Messages.MessageId = MessageSearches.MessageId\n");
                    sql.Append(sqlWHERE.ToString());
                    sql.Append("\n");

                    // Execute SQL
                    using(IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                    using(IDataReader result = cmd.ExecuteReader()) {
                        int rowCount = 0;
                        while(result.Read()) {
                            // Fetch Associated Message
                            Guid msgId                          = result.GetGuid(0);
                            // Every id in MessageSearches for this search passed the same
                            // FolderItems and condition joins in stage 1, so stage 2 added each
                            // one to msgList and this lookup finds it.
                            Message msg                         = msgList[msgId];

                            // some dumb parser; for join data ~ ugh~
                            string table                        = tripplet.First;
                            // Recipient rows carry the kind in column 2 and the text in column 3.
                            // Kinds other than To, Cc and Bcc are ignored, and a later row of the
                            // same kind overwrites the header value.
                            if(table == "MessageRecipients") {
                                Guid recipientId                = result.GetGuid(1);
                                MessageRecipientKind kind       = (MessageRecipientKind)result.GetInt32 ( 2 );
                                string value                    = result.GetString ( 3 );

                                switch(kind) {
                                    case MessageRecipientKind.To:
                                        ((MessageHeader)msg.ToHeader).HeaderValue = value;
                                        break;
                                    case MessageRecipientKind.Cc:
                                        ((MessageHeader)msg.CcHeader).HeaderValue = value;
                                        break;
                                    case MessageRecipientKind.Bcc:
                                        ((MessageHeader)msg.BccHeader).HeaderValue = value;
                                        break;
                                    default:
                                        break;
                                }
                            } else if(table == "MessageContents") {
                                Guid contentId                  = result.GetGuid(1);
                                string contentType              = result.GetString(2);
                                int size                        = result.GetInt32(3);

                                string content                  = "";
                                // The blob is read and decoded as UTF-8 only when size is
                                // positive; e.g. size 5 decodes bytes 0 through 4 of column 4, and
                                // size 0 leaves the content empty.
                                if(size > 0) {
                                    byte[] buffer               = new byte[size];
                                    long len                    = result.GetBytes(4, 0, buffer, 0, size);
                                    content                     = System.Text.Encoding.UTF8.GetString(buffer, 0, size);
                                }

                                msg.Contents.Add(new MessageContent(contentType, content));
                            } else if(table == "MessageAttachments") {
                                // The attachment is read from the row starting at column 1.
                                IMessageAttachment atta         = ReadMessageAttachment(result, 1, false);
                                msg.Attachments.Add(atta);
                            } else if(table == "MessageHeaders") {
                                Guid headerId                   = result.GetGuid(1);
                                string headerKey                = result.GetString(2);
                                int size                        = result.GetInt32(3);

                                // The header value is decoded as UTF-8 from the first size bytes
                                // of column 4, with no check for a zero size.
                                byte[] buffer                   = new byte[size];
                                long len                        = result.GetBytes(4, 0, buffer, 0, size);
                                string headerVal                = System.Text.Encoding.UTF8.GetString(buffer, 0, size);

                                // The header key is passed as both name arguments, and the header
                                // gets its row id before it is added to the message.
                                IMessageHeader header           = new MessageHeader(headerKey, headerKey, headerVal);
                                InitializeDataItem(header, headerId);
                                msg.Headers.Add(header);
                            }

                            if(++rowCount % 50 == 0) {
                                shell.Yield();
                            }
                        }
                    }
                }
            } finally {
                sql.Length = 0;
                // Only rows carrying this search id are deleted; rows of other search ids are left
                // in place.
                sql.AppendFormat("DELETE MessageSearches WHERE SearchId = '{0}'", searchId);

                using(IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString())) {
                    cmd.ExecuteNonQuery();
                }
            }

            // The messages are copied into a new collection; Dictionary does not guarantee that
            // values come back in the order they were read.
            IMessageCollection toReturn                         = new MessageCollection();
            foreach(Message msg in msgList.Values) {
                toReturn.Add(msg);
            }

            return toReturn;
        }

        // ATTN: Experimental
        private string GetDateSearchSQL(string columnName, Search.RelativeDateRangeSearchConditionData data) {
            // The window extends Units on both sides of today. For example, Weeks with Units 2
            // runs from the start of the day 14 days before today to the end of the day 14 days
            // after. An unhandled UnitKind leaves both bounds at today, so only today matches.
            DateTime today                                      = DateTime.Today;
            DateTime minDate                                    = today;
            DateTime maxDate                                    = today;

            switch(data.UnitKind) {
                case DateRangeUnitKind.Days:
                    minDate                                     = today.AddDays ( -data.Units );
                    maxDate                                     = today.AddDays ( data.Units );
                    break;
                case DateRangeUnitKind.Weeks:
                    minDate                                     = today.AddDays ( -1 * 7 * data.Units );
                    maxDate                                     = today.AddDays ( 1 * 7 * data.Units );
                    break;
                case DateRangeUnitKind.Months:
                    minDate                                     = today.AddMonths ( -data.Units );
                    maxDate                                     = today.AddMonths ( data.Units );
                    break;
            }

            return GetDateBetweenSQL(columnName, StartOfDay(minDate), EndOfDay(maxDate));
        }

        // ATTN: Experimental
        private string GetDateSearchSQL(string columnName, Configuration.JunkMailSettings settings) {
            // Only an upper bound is moved back from today. The range runs from the fixed early
            // date built below to the end of that day, so Days with Units 30 matches messages
            // dated 30 or more days ago. An unhandled UnitKind ends the range at the end of today.
            DateTime today                                      = DateTime.Today;
            DateTime msgDate                                    = today;

            switch(settings.UnitKind) {
                case DateRangeUnitKind.Days:
                    msgDate                                     = today.AddDays ( -settings.Units );
                    break;
                case DateRangeUnitKind.Weeks:
                    msgDate                                     = today.AddDays ( -1 * 7 * settings.Units );
                    break;
                case DateRangeUnitKind.Months:
                    msgDate                                     = today.AddMonths ( -settings.Units );
                    break;
            }

            DateTime start                                      = new DateTime(1970, 1, 1);
            DateTime end                                        = msgDate;

            return GetDateBetweenSQL(columnName, StartOfDay(start), EndOfDay(end));
        }
    }
}
