/*
 * Writes mail messages into a SQL Compact database through named procedures from BuildProcedure,
 * all bound to the caller's transaction. A new message is stored as one message row, then its
 * recipient, content, attachment and header rows, then a folder link if it has an owner folder. A
 * message that is not new is updated piece by piece instead: each dirty-flag bit selects one
 * update statement or a delete-then-reinsert of one child table. Both paths end in
 * FixSavedMessageInternals, which drops attachment bytes and clears the New and dirty state.
 * Deletion removes the child rows before the message row, and stored search values are turned back
 * into typed condition objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;

using log4net;

using Velnelin.Core;
using Velnelin.Core.Search;
using Guid=System.Guid;
using IMessage=Velnelin.Core.IMessage;

namespace Velnelin.Providers.Persistence.SQLCompact
{
    /// <summary>
    /// SQL persistence provider that implements the interface using 
    /// SQLCE 3.5 / SS CE 4.0
    /// This partial file holds message persistence functions
    /// </summary>
    public sealed partial class SqlCompactPersistenceProvider
    {
        #region Message Serialization/Deserialization DB Access 4

        /// <summary>
        /// Turns the stored string values of one search condition back into a typed condition
        /// object. The field type picks the concrete class, which is built with cond and options;
        /// val1 and val2 are then parsed into its typed fields. Only DateTime, Number and
        /// RelativeDateRange read val2; the other types use val1 alone.
        /// </summary>
        private ISearchConditionData BuildSearchConditionData(string id,
            SearchFieldType fieldType, ISearchCondition cond,
            ISearchOptions options, string val1, string val2)
        {
            ISearchConditionData condData = null;

            switch (fieldType)
            {
                case SearchFieldType.Boolean:
                    BooleanSearchConditionData boolCondData
                        = new BooleanSearchConditionData(cond, options);
                    // bool.Parse accepts "true" or "false" in any letter case, with surrounding
                    // whitespace allowed. Any other text throws FormatException, and a null val1
                    // throws ArgumentNullException, so a bad stored value stops the whole build.
                    boolCondData.Boolean = bool.Parse(val1);
                    condData = boolCondData;
                    break;
                case SearchFieldType.Color:
                    ColorSearchConditionData colorCondData
                        = new ColorSearchConditionData(cond, options);
                    colorCondData.Color
                        = Utility.NumberFromString(val1);
                    condData = colorCondData;
                    break;
                case SearchFieldType.DateTime:
                    DateSearchConditionData dateCondData
                        = new DateSearchConditionData(cond, options);
                    dateCondData.Date1
                        = Utility.DateTimeFromString(val1);
                    dateCondData.Date2
                        = Utility.DateTimeFromString(val2);
                    condData = dateCondData;
                    break;
                case SearchFieldType.IdList:
                    IdListSearchConditionData idListCondData
                        = new IdListSearchConditionData(cond, options);
                    // The id list is kept as the single string in val1 and handed to AsString as
                    // it is, with no parsing here.
                    idListCondData.AsString = val1;
                    condData = idListCondData;
                    break;
                case SearchFieldType.Number:
                    NumericSearchConditionData numCondData
                        = new NumericSearchConditionData(cond, options);
                    numCondData.Number1 = Utility.NumberFromString(val1);
                    numCondData.Number2 = Utility.NumberFromString(val2);
                    condData = numCondData;
                    break;
                case SearchFieldType.RelativeDateRange:
                    RelativeDateRangeSearchConditionData dateRangeCondData
                        = new RelativeDateRangeSearchConditionData(cond, options);
                    // The first stored value is the number of the unit kind, cast to
                    // DateRangeUnitKind; the second is how many of those units the range covers.
                    dateRangeCondData.UnitKind = (DateRangeUnitKind)Utility.NumberFromString(val1);
                    dateRangeCondData.Units = Utility.NumberFromString(val2);
                    condData = dateRangeCondData;
                    break;
                case SearchFieldType.String:
                    StringSearchConditionData strCondData
                        = new StringSearchConditionData(cond, options);
                    strCondData.String = val1;
                    condData = strCondData;
                    break;
                default:
                    // Any field type without a case lands here and throws, so each new
                    // SearchFieldType needs its own case above.
                    throw new UnreachableCodeException();
            }

            return condData;
        }

        /// <summary>
        /// Normalizes InResponseTo for storage: null becomes an empty string and a value longer
        /// than 80 characters keeps only its first 80. For example, a 100-character value is stored
        /// as characters 0 to 79, and a 30-character value passes through unchanged. The insert
        /// path and the threading update both use this, so both write the same form.
        /// </summary>
        private static string GetInResponseTo(IMessage message)
        {
            string inResponseTo = message.InResponseTo;
            if (inResponseTo == null)
            {
                inResponseTo = string.Empty;
            }
            else if (inResponseTo.Length > 80)
            {
                inResponseTo = inResponseTo.Substring(0, 80);
            }

            return inResponseTo;
        }

        /// <summary>
        /// Same rule as GetInResponseTo, applied to the message's MessageId: null becomes empty,
        /// and anything over 80 characters is cut to its first 80.
        /// </summary>
        private static string GetMessageId(IMessage message)
        {
            string messageId = message.MessageId;
            if (messageId == null)
            {
                messageId = string.Empty;
            }
            else if (messageId.Length > 80)
            {
                messageId = messageId.Substring(0, 80);
            }

            return messageId;
        }

        /// <summary>
        /// Inserts a new message with all of its parts, or sends a stored message to
        /// UpdateMessageImpl. On the insert path the message row is executed first, and every child
        /// row after it carries the same message.DataId. The child tables follow in this order:
        /// recipients, contents, attachments, headers, then the folder link.
        /// </summary>
        private void SaveMessageImpl(IUser owner, Message message, IPersistenceTransaction transaction)
        {            
            // A message that is not new goes to the update path, which writes only the parts its
            // dirty flags mark.
            if (message.IsNew == false)
            {
                UpdateMessageImpl(owner, message, transaction);
            }
            else
            {
                // Collects the text for the argFullText column: sender, subject, recipient headers
                // and body text, cut to MaxMessageFullTextLen before it is bound.
                StringBuilder sb = new StringBuilder();

                using (IDbCommand queryMessage = BuildProcedure(transaction, "MessageInsert"))
                {
                    AddParam(queryMessage, "argMessageId", message.DataId);
                    AddParam(queryMessage, "argUserId", owner.DataId);
                    AddParam(queryMessage, "argAccountId", message.AccountId);
                    AddParam(queryMessage, "argProtocolSpecificId", message.UIDL);
                    AddParam(queryMessage, "argCorrelationId", message.CorrelationId);
                    AddParam(queryMessage, "argDateSent", message.DateSent);
                    AddParam(queryMessage, "argDateReceived", message.DateReceived);
                    AddParam(queryMessage, "argDateFirstSaved", message.DateFirstSaved);

                    string from = message.FromHeader.HeaderValue;
                    // A null From header is stored as an empty string. Otherwise Math.Min keeps
                    // the Substring in range: a value shorter than MaxRecipientLen keeps its own
                    // length and is stored whole, and only a longer one is cut.
                    if (from == null)
                    {
                        from = string.Empty;
                    }
                    else
                    {
                        // Truncate to max size of column
                        from = from.Substring(0, Math.Min(MaxRecipientLen, from.Length));
                    }
                    AddParam(queryMessage, "argFrom", from);

                    string sender = message.SenderHeader.HeaderValue;
                    if (sender == null)
                    {
                        sender = string.Empty;
                    }
                    else
                    {
                        // Truncate to max size of column
                        sender = sender.Substring(0, Math.Min(MaxRecipientLen, sender.Length));
                    }
                    AddParam(queryMessage, "argSender", sender);

                    // Subject is used directly with no null check, so a null subject throws here.
                    // Otherwise it is cut to MaxSubjectLen in the same way as From.
                    string subject = message.Subject;
                    AddParam(queryMessage, "argSubject", subject.Substring(0, Math.Min(MaxSubjectLen, subject.Length)));

                    AddParam(queryMessage, "argFlags", (int)message.MessageFlags);

                    // start custom full text search recipients, subject, text, etc...
                    sb.AppendFormat("{0} {1}", sender, message.Subject);

                    // The full text starts with the sender, already truncated, and the untruncated
                    // subject. Each recipient header that is present is then appended after a
                    // single space, in the order To, Cc, Bcc.
                    if (message.HasTo)
                    {
                        sb.AppendFormat(" {0}", message.ToHeader.HeaderValue);
                    }
                    if (message.HasCc)
                    {
                        sb.AppendFormat(" {0}", message.CcHeader.HeaderValue);
                    }
                    if (message.HasBcc)
                    {
                        sb.AppendFormat(" {0}", message.BccHeader.HeaderValue);
                    }

                    // Only one body text enters the full text: the first text/plain part if there
                    // is one. Otherwise the first text/html part is converted to text, and an
                    // empty or null conversion adds nothing. A message with neither kind of part
                    // contributes only its headers and subject.
                    IMessageContent content = message.Contents.GetContentByType("text/plain");
                    if (content != null)
                    {
                        // just use the first text/plain item
                        sb.Append(content.Data);
                    }
                    else
                    {
                        // otherwise, we convert the first html item to text
                        content = message.Contents.GetContentByType("text/html");
                        if (content != null)
                        {
                            string text = Velnelin.Core.Html.Html2Text.ConvertHtml(content.Data);
                            if (text != null && text.Length > 0)
                            {
                                sb.Append(text);
                            }
                        }
                    }

                    // force it to max allotment
                    if (sb.Length > MaxMessageFullTextLen)
                    {
                        // Setting StringBuilder.Length to a smaller value drops the characters
                        // past it. A builder 100 characters over MaxMessageFullTextLen loses its
                        // last 100, so the body is cut first and the header text at the front is
                        // kept.
                        sb.Length = MaxMessageFullTextLen;
                    }
                    // else it's less than 512 or so, no further truncation needed

                    AddParam(queryMessage, "argFullText", sb.ToString());

                    // Threading values go through the same 80-character helpers that the threading
                    // update uses later.
                    AddParam(queryMessage, "argInResponseTo", GetInResponseTo(message));
                    AddParam(queryMessage, "argMessageMessageId", GetMessageId(message));
                    AddParam(queryMessage, "argColor",
                        message.Color);
                    
                    // The message row is written before any child row that refers to it through
                    // argMessageId.
                    queryMessage.ExecuteNonQuery();
                }

                #region Insert Recipients

                // One recipient row is written for each header kind that is present, so a message
                // gets between zero and three rows. The command and its parameters are built once,
                // and their values are reassigned before each execution.
                using (IDbCommand queryInsertRecips = BuildProcedure(transaction, "MessageInsertRecipients"))
                {
                    IDataParameter argMsgRecipId = AddNewIdParam(queryInsertRecips, "argMessageRecipientId");
                    AddParam(queryInsertRecips, "argMessageId", message.DataId);

                    IDataParameter argKind = AddParam(queryInsertRecips, "argKind", (int)MessageRecipientKind.To);
                    IDataParameter argRecips = AddParam(queryInsertRecips, "argRecipients", string.Empty);
                    
                    #region Insert 'To' Recipients

                    if (message.HasTo)
                    {
                        // Each row gets a freshly generated id string, so the To, Cc and Bcc rows
                        // of one message never share a key.
                        argMsgRecipId.Value = Utility.IdToString(Guid.NewGuid());

                        argKind.Value = (int)MessageRecipientKind.To;
                        string to = message.ToHeader.HeaderValue;
                        // Each recipient value is cut to MaxRecipientLen, the same limit used for
                        // From and Sender.
                        argRecips.Value = to.Substring(0, Math.Min(to.Length, MaxRecipientLen));

                        queryInsertRecips.ExecuteNonQuery();
                    }

                    #endregion

                    #region Insert 'Cc' Recipients

                    if (message.HasCc)
                    {
                        argMsgRecipId.Value = Utility.IdToString(Guid.NewGuid());

                        argKind.Value = (int)MessageRecipientKind.Cc;
                        string cc = message.CcHeader.HeaderValue;
                        argRecips.Value = cc.Substring(0, Math.Min(cc.Length, MaxRecipientLen));

                        queryInsertRecips.ExecuteNonQuery();
                    }

                    #endregion

                    #region Insert 'Bcc' Recipients

                    if (message.HasBcc)
                    {
                        argMsgRecipId.Value = Utility.IdToString(Guid.NewGuid());

                        argKind.Value = (int)MessageRecipientKind.Bcc;
                        string bcc = message.BccHeader.HeaderValue;
                        argRecips.Value = bcc.Substring(0, Math.Min(bcc.Length, MaxRecipientLen));

                        queryInsertRecips.ExecuteNonQuery();
                    }

                    #endregion
                }

                #endregion

                #region Insert Contents

                // One content row is written per content part, each with a freshly generated id.
                // The size stored is the UTF-8 byte count, not the character count: "é" is one
                // character but two bytes, so a 10-character text containing one "é" stores 11.
                using (IDbCommand queryInsertContent = BuildProcedure(transaction, "MessageInsertContent"))
                {
                    IDataParameter argMsgContentId = AddNewIdParam(queryInsertContent, "argMessageContentId");
                    AddParam(queryInsertContent, "argMessageId", message.DataId);
                    IDataParameter argContentType = AddParam(queryInsertContent, "argContentType", string.Empty);
                    IDataParameter argSize = AddParam(queryInsertContent, "argSize", 0);
                    // The data parameter is added without a type and starts as null; it is given a
                    // byte array for each row.
                    IDataParameter argData = AddParamNonTyped(queryInsertContent, "argData", null);

                    foreach (IMessageContent content in message.Contents)
                    {
                        argMsgContentId.Value = Utility.IdToString(Guid.NewGuid());
                        argContentType.Value = content.ContentType;
                        byte[] bytes = Encoding.UTF8.GetBytes(content.Data);
                        argSize.Value = bytes.Length;
                        argData.Value = bytes;
                        queryInsertContent.ExecuteNonQuery();
                    }
                }

                #endregion

                #region Insert Attachments

                // Attachment rows use the attachment's own DataId as their key instead of a new
                // Guid. Reading bytes.Length requires attachment.Data to be loaded, because
                // FixSavedMessageInternals sets it to null once a save is done.
                using (IDbCommand queryInsertAttachment = BuildProcedure(transaction, "MessageInsertAttachment"))
                {
                    IDataParameter argMsgAttachId = AddNewIdParam(queryInsertAttachment, "argMessageAttachmentId");
                    AddParam(queryInsertAttachment, "argMessageId", message.DataId);
                    IDataParameter argMimeType = AddParam(queryInsertAttachment, "argMimeType", string.Empty);
                    IDataParameter argFileName = AddParam(queryInsertAttachment, "argFileName", string.Empty);
                    IDataParameter argSize = AddParam(queryInsertAttachment, "argSize", 0);
                    IDataParameter argData = AddParamNonTyped(queryInsertAttachment, "argData", null);
                    IDataParameter argContDisp = AddParam(queryInsertAttachment, "argContentDisposition", 0);
                    IDataParameter argContId = AddParam(queryInsertAttachment, "argContentId", (string)null);

                    foreach (IMessageAttachment attachment in message.Attachments)
                    {
                        argMsgAttachId.Value = Utility.IdToString(attachment.DataId);
                        argMimeType.Value = attachment.MimeType;
                        argFileName.Value = attachment.FileName;

                        byte[] bytes = attachment.Data;
                        argSize.Value = bytes.Length;
                        argData.Value = bytes;
                        
                        // The content disposition enum is stored as a byte.
                        argContDisp.Value = (byte)attachment.ContentDisposition;
                        // A missing ContentId is stored as DBNull.Value, meaning SQL NULL. The
                        // (object) cast gives both branches of the conditional a common type.
                        argContId.Value = attachment.ContentId != null ? attachment.ContentId : (object)DBNull.Value;
                        
                        queryInsertAttachment.ExecuteNonQuery();
                    }
                }
                // Runs even when the message has no attachments, in which case it writes 0 to the
                // HasAttachments column.
                UpdateHasAttachments(message, transaction);

                #endregion

                #region Insert Headers

                // Header rows keep the header's own DataId, and their values are stored as UTF-8
                // bytes with the byte count as the size.
                using (IDbCommand queryInsertHeader = BuildProcedure(transaction, "MessageInsertHeader"))
                {
                    IDataParameter argMsgHeaderId = AddNewIdParam(queryInsertHeader, "argMessageHeaderId");
                    AddParam(queryInsertHeader, "argMessageId", message.DataId);
                    IDataParameter argName = AddParam(queryInsertHeader, "argName", string.Empty);
                    IDataParameter argSize = AddParam(queryInsertHeader, "argSize", 0);
                    IDataParameter argData = AddParamNonTyped(queryInsertHeader, "argData", null);

                    foreach (IMessageHeader header in message.Headers)
                    {
                        // Headers that MessageHeaders.IsWellKnown reports are not written as
                        // header rows.
                        if (MessageHeaders.IsWellKnown(header.HeaderName))
                        {
                            continue;
                        }

                        argMsgHeaderId.Value = Utility.IdToString(header.DataId);
                        argName.Value = header.HeaderName;

                        byte[] bytes = Encoding.UTF8.GetBytes(header.HeaderValue);
                        argSize.Value = bytes.Length;
                        argData.Value = bytes;

                        queryInsertHeader.ExecuteNonQuery();
                    }
                }

                #endregion

                // A message with no owner folder gets no folder link row at all.
                IMessageOwnerCollection oFolders = message.OwnerFolders;

                if (oFolders.Empty == false)
                {
                    // Is guaranteed at this point, as checks already made.
                    // Code is here in case requirements change.
                    Debug.Assert(oFolders.Count == 1);

                    // Only the first owner folder is linked. The assert above checks this only in
                    // debug builds.
                    IFolder oFolder = oFolders[0];

                    // If folder is new because the storage counts etc are now
                    // out of sync with whats in the DB.
                    if ((oFolder.Flags & DataItemFlags.New) != 0)
                    {
                        // The message is taken out of the folder's items while the new folder is
                        // saved and put back in the finally block. The folder collection therefore
                        // ends up holding the message again whether Save succeeds or throws.
                        oFolder.Items.Remove(message);

                        try
                        {
                            // The folder is saved in a nested transaction opened from the current
                            // one, before the link row below refers to it.
                            Save(owner, oFolder, BeginNestedTransaction(transaction));
                        }
                        finally
                        {
                            // re-add it to the folder collection to get us back into a valid state.
                            oFolder.Items.Add(message);
                        }
                    }

                    // Links the folder to the message with a new link id. The item kind is stored
                    // so the same link table can hold other kinds of item.
                    using (IDbCommand queryInsertFolderItem = BuildProcedure(transaction, "FolderItemInsert"))
                    {
                        AddNewIdParam(queryInsertFolderItem, "argFolderItemId");
                        AddParam(queryInsertFolderItem, "argFolderId", oFolder.DataId);
                        AddParam(queryInsertFolderItem, "argItemId", message.DataId);
                        AddParam(queryInsertFolderItem, "argItemKind", (int)message.DataKind);

                        queryInsertFolderItem.ExecuteNonQuery();
                    }
                }
                
                // Must come last, because every write above still reads the attachment data and
                // the New state that this clears.
                FixSavedMessageInternals(message);
            }
        }

        /// <summary>
        /// Writes only the flags column for a batch of messages, reusing one prepared command.
        /// After each message it clears that message's MessageFlags and ReadFlag dirty bits and
        /// leaves every other dirty bit set. Unlike UpdateMessageImpl, it never calls
        /// ToggleTopicEventsReadStatus.
        /// </summary>
        private void UpdateMessagesFlagsImpl(IMessageCollection messages,
            IPersistenceTransaction transaction)
        {
            IShellShim shell = Context.Shell; // local cache for perf
            int limiter = 0;

            using (IDbCommand cmd = BuildProcedure(transaction,
                "MessageUpdateFlags"))
            {
                // The id parameter starts as Guid.Empty and the flags as 0; both are overwritten
                // for each message before the command executes.
                IDataParameter argMsgId = AddParam(cmd, "argMessageId", Guid.Empty);
                IDataParameter argFlags = AddParam(cmd, "argFlags", 0);

                foreach (IMessage message in Utility.Enumerate(messages))
                {
                    argMsgId.Value = message.DataId;
                    argFlags.Value = (int)message.MessageFlags;

                    // The Read bit is part of the MessageFlags value just written. That is why the
                    // ReadFlag dirty bit is cleared together with MessageFlags.
                    cmd.ExecuteNonQuery();
                    
                    // Strip returned only composite flags always...
                    message.DirtyFlags &= ~(MessageDirtyFlags.MessageFlags | MessageDirtyFlags.ReadFlag);

                    // yield every 50 msgs
                    if ((++limiter % 50) == 0)
                    {
                        shell.Yield();
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the parts of a stored message that its dirty flags mark, checking each bit
        /// on its own in a fixed order. Core rewrites the message row columns, and Flags, Threading
        /// and Color each have their own statement. Recipients, Contents, Attachments and Headers
        /// delete the existing child rows and insert them again. A message with no dirty bits set
        /// only goes through FixSavedMessageInternals.
        /// </summary>
        private void UpdateMessageImpl(IUser owner, Message message,
            IPersistenceTransaction transaction)
        {            
            // Propagate changes as necessary
            if ((message.DirtyFlags
                & MessageDirtyFlags.Core) != 0)
            {
                // The Core update writes ids, dates, From, Sender, Subject and flags. It does not
                // write the full text, color, threading columns, owner or first-saved date.
                using (IDbCommand queryUpdateMessage =
                    BuildProcedure(transaction, "MessageUpdate"))
                {
                    AddParam(queryUpdateMessage, "argMessageId", message.DataId);
                    AddParam(queryUpdateMessage, "argAccountId", message.AccountId);                    
                    AddParam(queryUpdateMessage, "argProtocolSpecificId", message.UIDL);
                    AddParam(queryUpdateMessage, "argCorrelationId", message.CorrelationId);

                    AddParam(queryUpdateMessage, "argDateSent", message.DateSent);
                    AddParam(queryUpdateMessage, "argDateReceived", message.DateReceived);

                    string from = message.FromHeader.HeaderValue;
                    if (from == null)
                    {
                        from = string.Empty;
                    }

                    AddParam(queryUpdateMessage, "argFrom", from);

                    string sender = message.SenderHeader.HeaderValue;
                    if (sender == null)
                    {
                        sender = string.Empty;
                    }

                    AddParam(queryUpdateMessage, "argSender", sender);

                    AddParam(queryUpdateMessage, "argSubject", message.Subject);

                    AddParam(queryUpdateMessage, "argFlags", (int)message.MessageFlags);
                    
                    queryUpdateMessage.ExecuteNonQuery();
                }
            }

            // Flags alone get their own statement, the same procedure that UpdateMessagesFlagsImpl
            // runs in batches.
            if ((message.DirtyFlags & MessageDirtyFlags.MessageFlags)
                != 0)
            {
                using (IDbCommand queryUpdateMessageFlags =
                    BuildProcedure(transaction, "MessageUpdateFlags"))
                {
                    AddParam(queryUpdateMessageFlags, "argMessageId", message.DataId);
                    AddParam(queryUpdateMessageFlags, "argFlags", (int)message.MessageFlags);

                    queryUpdateMessageFlags.ExecuteNonQuery();
                }
            }

            // Threading values pass through the same 80-character helpers as the insert, so an
            // update stores them in the same form.
            if ((message.DirtyFlags & MessageDirtyFlags.Threading)
                != 0)
            {
                using (IDbCommand queryUpdateMessageThreading =
                    BuildProcedure(transaction, "MessageUpdateThreading"))
                {
                    AddParam(queryUpdateMessageThreading,
                        "argMessageId", message.DataId);
                    AddParam(queryUpdateMessageThreading,
                        "argInResponseTo", GetInResponseTo(message));
                    AddParam(queryUpdateMessageThreading,
                        "argMessageMessageId", GetMessageId(message));
                    queryUpdateMessageThreading.ExecuteNonQuery();
                }
            }

            if ((message.DirtyFlags & MessageDirtyFlags.Color)
                != 0)
            {
                using (IDbCommand queryUpdateMessageColor =
                    BuildProcedure(transaction, "MessageUpdateColor"))
                {
                    AddParam(queryUpdateMessageColor,
                        "argMessageId", message.DataId);
                    AddParam(queryUpdateMessageColor,
                        "argColor", message.Color);

                    queryUpdateMessageColor.ExecuteNonQuery();
                }
            }          

            if ((message.DirtyFlags & MessageDirtyFlags.Recipients)
                != 0)
            {
                // Existing recipient rows are always deleted first. If the message now has no To,
                // Cc or Bcc, nothing is reinserted and it ends up with no recipient rows. The
                // delete helper logs failures rather than throwing, so the insert still runs after
                // a failed delete.
                ExecuteMessageRelatedQuery(message.DataId, transaction,
                    "MessageDeleteRecipients");

                if (message.HasTo || message.HasCc || message.HasBcc)
                {
                    using (IDbCommand queryInsertRecips =
                        BuildProcedure(transaction, "MessageInsertRecipients"))
                    {
                        // Same per-kind insert as the new-message path: a fresh id for each row,
                        // and values cut to MaxRecipientLen.
                        IDataParameter argMsgRecipId = AddNewIdParam(queryInsertRecips, "argMessageRecipientId");
                        AddParam(queryInsertRecips, "argMessageId", message.DataId);

                        IDataParameter argKind = AddParam(queryInsertRecips, "argKind", (int)MessageRecipientKind.To);
                        IDataParameter argRecips = AddParam(queryInsertRecips, "argRecipients", string.Empty);

                        #region Insert 'To' Recipients

                        if (message.HasTo)
                        {
                            argMsgRecipId.Value = Utility.IdToString(Guid.NewGuid());

                            argKind.Value = (int)MessageRecipientKind.To;
                            string to = message.ToHeader.HeaderValue;
                            argRecips.Value = to.Substring(0, Math.Min(to.Length, MaxRecipientLen));
                            queryInsertRecips.ExecuteNonQuery();
                        }

                        #endregion

                        #region Insert 'Cc' Recipients

                        if (message.HasCc)
                        {
                            argMsgRecipId.Value = Utility.IdToString(Guid.NewGuid());

                            argKind.Value = (int)MessageRecipientKind.Cc;
                            string cc = message.CcHeader.HeaderValue;
                            argRecips.Value = cc.Substring(0, Math.Min(cc.Length, MaxRecipientLen));
                            queryInsertRecips.ExecuteNonQuery();
                        }

                        #endregion

                        #region Insert 'Bcc' Recipients

                        if (message.HasBcc)
                        {
                            argMsgRecipId.Value = Utility.IdToString(Guid.NewGuid());

                            argKind.Value = (int)MessageRecipientKind.Bcc;
                            string bcc = message.BccHeader.HeaderValue;
                            argRecips.Value = bcc.Substring(0, Math.Min(bcc.Length, MaxRecipientLen));
                            queryInsertRecips.ExecuteNonQuery();
                        }

                        #endregion
                    }
                }
            }

            if ((message.DirtyFlags & MessageDirtyFlags.Contents)
                != 0)
            {
                // Contents, attachments and headers follow the same delete-then-reinsert pattern,
                // reinserting only when the collection has items.
                ExecuteMessageRelatedQuery(message.DataId, transaction,
                    "MessageDeleteContents");

                if (message.HasContents)
                {
                    using (IDbCommand queryInsertContent =
                        BuildProcedure(transaction, "MessageInsertContent"))
                    {
                        IDataParameter argMsgContentId = AddNewIdParam(queryInsertContent, "argMessageContentId");
                        AddParam(queryInsertContent, "argMessageId", message.DataId);
                        IDataParameter argContentType = AddParam(queryInsertContent, "argContentType", string.Empty);
                        IDataParameter argSize = AddParam(queryInsertContent, "argSize", 0);
                        IDataParameter argData = AddParamNonTyped(queryInsertContent, "argData", null);

                        foreach (IMessageContent content in message.Contents)
                        {
                            argMsgContentId.Value = Utility.IdToString(Guid.NewGuid());
                            argContentType.Value = content.ContentType;
                            // As on the insert path, the stored size is the UTF-8 byte length of
                            // the content text.
                            byte[] bytes = Encoding.UTF8.GetBytes(content.Data);
                            argSize.Value = bytes.Length;
                            argData.Value = bytes;
                            queryInsertContent.ExecuteNonQuery();
                        }
                    }
                }
            }

            if ((message.DirtyFlags & MessageDirtyFlags.Attachments)
                != 0)
            {
                ExecuteMessageRelatedQuery(message.DataId, transaction,
                    "MessageDeleteAttachments");

                // With no attachments left, the delete above is the only change to the attachment
                // rows.
                if (message.HasAttachments)
                {
                    using (IDbCommand queryInsertAttachment =
                        BuildProcedure(transaction, "MessageInsertAttachment"))
                    {
                        IDataParameter argMsgAttachId = AddNewIdParam(queryInsertAttachment, "argMessageAttachmentId");
                        AddParam(queryInsertAttachment, "argMessageId", message.DataId);
                        IDataParameter argMimeType = AddParam(queryInsertAttachment, "argMimeType", string.Empty);
                        IDataParameter argFileName = AddParam(queryInsertAttachment, "argFileName", string.Empty);
                        IDataParameter argSize = AddParam(queryInsertAttachment, "argSize", 0);
                        IDataParameter argData = AddParamNonTyped(queryInsertAttachment, "argData", null);
                        IDataParameter argContDisp = AddParam(queryInsertAttachment, "argContentDisposition", 0);
                        IDataParameter argContId =
                            AddParam(queryInsertAttachment, "argContentId", (string)null);

                        foreach (IMessageAttachment attachment in message.Attachments)
                        {
                            argMsgAttachId.Value = Utility.IdToString(attachment.DataId);
                            argMimeType.Value = attachment.MimeType;
                            argFileName.Value = attachment.FileName;

                            // Attachment data must be loaded again before the Attachments bit is
                            // set, because the previous save set it to null and bytes.Length would
                            // throw.
                            byte[] bytes = attachment.Data;
                            argSize.Value = bytes.Length;
                            argData.Value = bytes;

                            argContDisp.Value = (byte)attachment.ContentDisposition;
                            argContId.Value = attachment.ContentId != null ? attachment.ContentId : (object) DBNull.Value;

                            queryInsertAttachment.ExecuteNonQuery();
                        }
                    }
                }

                // Runs after the delete and any reinsert, so removing every attachment writes 0 to
                // HasAttachments.
                UpdateHasAttachments(message, transaction);
            }

            if ((message.DirtyFlags & MessageDirtyFlags.Headers)
                != 0)
            {
                ExecuteMessageRelatedQuery(message.DataId, transaction,
                    "MessageDeleteHeaders");

                if (message.HasHeaders)
                {
                    using (IDbCommand queryInsertHeader =
                        BuildProcedure(transaction, "MessageInsertHeader"))
                    {
                        IDataParameter argMsgHeaderId = AddNewIdParam(queryInsertHeader, "argMessageHeaderId");
                        AddParam(queryInsertHeader, "argMessageId", message.DataId);
                        IDataParameter argName = AddParam(queryInsertHeader, "argName", string.Empty);
                        IDataParameter argSize = AddParam(queryInsertHeader, "argSize", 0);
                        IDataParameter argData = AddParamNonTyped(queryInsertHeader, "argData", null);

                        foreach (IMessageHeader header in message.Headers)
                        {
                            if (MessageHeaders.IsWellKnown(header.HeaderName))
                            {
                                continue;
                            }

                            argMsgHeaderId.Value = Utility.IdToString(header.DataId);
                            argName.Value = header.HeaderName;

                            byte[] bytes = Encoding.UTF8.GetBytes(header.HeaderValue);
                            argSize.Value = bytes.Length;
                            argData.Value = bytes;

                            queryInsertHeader.ExecuteNonQuery();
                        }
                    }
                }
            }

            // The topic-event read status is updated only when the read flag changed and the
            // message is now read. A change back to unread does not reach
            // ToggleTopicEventsReadStatus from this method.
            if ((message.DirtyFlags & MessageDirtyFlags.ReadFlag)
                != 0 &&
                (message.MessageFlags & MessageFlags.Read) != 0)
            {
                ToggleTopicEventsReadStatus(message, transaction);
            }

            // Clears all dirty bits in one step, so a second save without new changes writes
            // nothing.
            FixSavedMessageInternals(message);
        }

        /// <summary>
        /// Puts a just-saved message back into its clean state. Setting each attachment's Data to
        /// null drops the byte arrays that were already written. Clearing New and IsReconstituted
        /// and setting DirtyFlags to None leaves nothing marked for the next save.
        /// </summary>
        private void FixSavedMessageInternals(Message message)
        {
            foreach (IMessageAttachment att in message.Attachments)
            {
                att.Data = null;
            }

            message.Flags &= ~(DataItemFlags.New | DataItemFlags.IsReconstituted);
            message.DirtyFlags = MessageDirtyFlags.None;
        }

        private void ToggleTopicEventsReadStatus(Message message,
            IPersistenceTransaction transaction)
        {
            // The state passed to the procedure comes from the Read bit: set gives
            // MessageState.Read, clear gives MessageState.Unread.
            MessageState state = (message.MessageFlags & MessageFlags.Read) !=
                0 ? MessageState.Read : MessageState.Unread;
            using (IDbCommand query = BuildProcedure(transaction, "ToggleTopicEventsReadStatus"))
            {
                AddParam(query, "argMessageId", (message).DataId);
                AddParam(query, "argMessageState", (int)state);
                query.ExecuteNonQuery();
            }
        }

        private void SaveMessagesImpl(IUser owner, IMessageCollection messages,
            IPersistenceTransaction transaction)
        {
            // Each item is cast with as. An item that is not a Message arrives as null, and
            // SaveMessageImpl throws when it reads IsNew.
            foreach (IMessage message in  Utility.Enumerate(messages))
            {
                SaveMessageImpl(owner, message as Message, transaction);
            }
        }

        private void DeleteMessageImpl(IUser owner, IMessage message,
            IPersistenceTransaction transaction)
        {
            // Deletes by the message's DataId through the Guid overload.
            DeleteMessageImpl(owner, message.DataId, transaction);
        }
        
        private void DeleteMessageImpl(IUser owner, Guid messageDataId, IPersistenceTransaction transaction)
        {
            // Child rows are deleted first, in the order headers, attachments, contents and
            // recipients, and the message row last. Folder link rows are not touched here.
            ExecuteMessageRelatedQuery(messageDataId, transaction,
                "MessageDeleteHeaders");
            ExecuteMessageRelatedQuery(messageDataId, transaction,
                "MessageDeleteAttachments");
            ExecuteMessageRelatedQuery(messageDataId, transaction,
                "MessageDeleteContents");
            ExecuteMessageRelatedQuery(messageDataId, transaction,
                "MessageDeleteRecipients");
            ExecuteMessageRelatedQuery(messageDataId, transaction,
                "MessageDelete");
        }

        /// <summary>
        /// Runs one named procedure that takes only argMessageId. An exception from the execution
        /// is logged through BugTracker.Logger and not rethrown, so deletes and
        /// delete-then-reinsert steps keep going after a failure. Exceptions thrown while the
        /// command is built are not caught.
        /// </summary>
        private void ExecuteMessageRelatedQuery(Guid messageDataId,
            IPersistenceTransaction transaction, string queryName)
        {
            using(IDbCommand queryDeleteMessage =
                BuildProcedure(transaction, queryName))
            {
                AddParam(queryDeleteMessage, "argMessageId", messageDataId);
                try
                {
                    queryDeleteMessage.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                }
            }
        }
        #endregion

        #region Document Serialization/Deserialization DB Access 4

        void SaveDocumentsImpl(IUser owner, IDocumentCollection documents,
            IPersistenceTransaction transaction)
        {
            // Saves each document in turn through SaveDocumentImpl, in the caller's transaction.
            foreach (IDocument document in Utility.Enumerate(documents))
            {
                SaveDocumentImpl(owner, document, transaction);
            }
        }

        private void SaveFolderImpl(IUser owner, IFolder folder,
            IPersistenceTransaction transaction)
        {
            // let's create parent list
            SaveFolderImpl(owner, folder, transaction, new List<IFolder>(), 0);
        }

        #endregion

        /// <summary>
        /// The message search tests Messages.HasAttachments, which the message queries leave unset.
        /// </summary>
        private void UpdateHasAttachments(Message message, IPersistenceTransaction transaction)
        {
            // Uses dynamic SQL instead of a named procedure. It runs after the attachment rows are
            // written on both the insert and the update paths.
            using (IDbCommand cmd = BuildDynamicSql(transaction,
                "UPDATE Messages SET HasAttachments = @argHasAttachments WHERE MessageId = @argMessageId"))
            {
                // HasAttachments is stored as 1 or 0, taken from the in-memory message rather than
                // counted from the attachment rows.
                AddParam(cmd, "argHasAttachments", message.HasAttachments ? 1 : 0);
                AddParam(cmd, "argMessageId", message.DataId);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
