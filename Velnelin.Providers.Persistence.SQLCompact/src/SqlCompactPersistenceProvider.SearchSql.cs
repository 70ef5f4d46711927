/*
 * Turns search conditions into SQL WHERE fragments and loads a folder's messages from the
 * database. Date conditions are turned into ranges through the StartOfDay, EndOfDay, StartOfMonth
 * and EndOfMonth helpers and then GetDateBetweenSQL. Boolean, color, numeric and string conditions
 * become single comparisons, with CHARINDEX tests for the string match types. Folder loading runs
 * up to four stored procedures in sequence: the core query creates one Message per row and keys it
 * by id, and the recipient, attachment and content queries attach their rows to those messages.
 * Both load entry points set the shell's OperationInProgress flag around the work and clear it in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using Velnelin.Core;
using Velnelin.Core.Search;


namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		/// <summary>
		/// Turns a date condition into a SQL fragment on columnName. Relative cases such as Today,
		/// ThisWeek and LastMonth are computed from the local DateTime.Today. Date2 is read only by
		/// Between.
		/// </summary>
		private string GetDateSearchSQL(string columnName, DateSearchConditionData data)
		{
			// Read once, so every relative case in a call works from the same local midnight.
			DateTime today = DateTime.Today;

			switch (data.Options.Type)
			{
			case MatchType.Exact:
				// Exact covers all of Date1's day, whatever its time of day: from midnight up to,
				// but not including, the next midnight.
				return GetDateBetweenSQL(columnName, StartOfDay(data.Date1), EndOfDay(data.Date1));
			case MatchType.Less:
				// Less compares against Date1 truncated to midnight, LessOrEqual and Greater against
				// the following midnight, while GreaterOrEqual uses Date1 with its time of day.
				return String.Format("{0} < {1}", columnName, DateTimeAsString(data.Date1.Date));
			case MatchType.LessOrEqual:
				return String.Format("{0} < {1}", columnName, DateTimeAsString(data.Date1.Date.AddDays(1)));
			case MatchType.Greater:
				return String.Format("{0} >= {1}", columnName, DateTimeAsString(data.Date1.Date.AddDays(1)));
			case MatchType.GreaterOrEqual:
				return String.Format("{0} >= {1}", columnName, DateTimeAsString(data.Date1));
			case MatchType.Between:
				// The range runs from the start of Date1's day to the end of Date2's day. If Date2
				// falls before Date1, the fragment matches nothing.
				return GetDateBetweenSQL(columnName, StartOfDay(data.Date1), EndOfDay(data.Date2));

			case MatchType.Today:
				return GetDateBetweenSQL(columnName, StartOfDay(today), EndOfDay(today));
			case MatchType.ThisWeek:
				{
					// Weeks begin on Sunday, because DayOfWeek.Sunday is 0. On a Wednesday (3) the
					// start moves back three days; on a Sunday it stays at today. The range ends
					// at the end of today, not at the end of the week.
					DateTime thisWeekStart = today;
					DayOfWeek day = today.DayOfWeek;
					int dayi = (int)day;
					if (dayi > 0)
					{
						thisWeekStart = today.AddDays(-dayi);
					}
					return GetDateBetweenSQL(columnName, StartOfDay(thisWeekStart), EndOfDay(today));
				}
			case MatchType.ThisMonth:
				// The range runs from the 1st of the current month to the end of today.
				return GetDateBetweenSQL(columnName, StartOfMonth(today), EndOfDay(today));
			case MatchType.ThisQuarter:
				{
					// Maps months 1-3 to quarter 1, months 4-6 to quarter 2, and so on. For month
					// 8, (8 - 1) / 3 + 1 = 3, so first falls in month 7 and last falls in month 9.
					int trimester = (today.Month - 1) / 3 + 1;
					DateTime first = new DateTime(today.Year, 3 * trimester - 2, 1);
					// Day 28 exists in every month. Only the month of last matters, because
					// EndOfMonth moves to that month's real last day.
					DateTime last = new DateTime(today.Year, 3 * trimester, 28);
					// EndOfMonth returns the end of the last day, so that day's later times fall
					// inside the range.
					return GetDateBetweenSQL(columnName, StartOfMonth(first), EndOfMonth(last));
				}
			case MatchType.ThisYear:
				{
					// The range covers 1 January through 31 December 23:59:59 of the current year.
					DateTime first = new DateTime(today.Year, 1, 1);
					DateTime last = new DateTime(today.Year, 12, 31);
					return GetDateBetweenSQL(columnName, StartOfMonth(first), EndOfMonth(last));
				}
			case MatchType.Yesterday:
				{
					// The range covers the whole day before today.
					DateTime date = today.Subtract(TimeSpan.FromDays(1));
					return GetDateBetweenSQL(columnName, StartOfDay(date), EndOfDay(date));
				}
			case MatchType.LastWeek:
				{
					DateTime curWeekStart = today;
					DayOfWeek day = today.DayOfWeek;
					int dayi = (int)day;
					if (dayi > 0)
					{
						curWeekStart = today.AddDays(-dayi);
					}
					// Starting from this week's Sunday, found as in ThisWeek, and stepping back
					// seven days gives last week's Sunday.
					DateTime lastWeekStart = curWeekStart.AddDays(-7);
					// The range ends at the end of the day before this week's first day, so last
					// week's range covers seven days.
					return GetDateBetweenSQL(columnName, StartOfDay(lastWeekStart), EndOfDay(curWeekStart.AddDays(-1)));
				}
			case MatchType.LastMonth:
				{
					int lastMonth = today.Month - 1;
					int year = today.Year;
					// January wraps to December of the previous year; every other month simply
					// subtracts one.
					if (today.Month == 1)
					{
						lastMonth = 12;
						year--;
					}
					// The range is built from the 1st of that month, so StartOfMonth and
					// EndOfMonth bracket the whole month.
					DateTime d1 = new DateTime(year, lastMonth, 1);
					return GetDateBetweenSQL(columnName, StartOfMonth(d1), EndOfMonth(d1));
				}
			case MatchType.LastQuarter:
				{
					// Stepping back three months lands in the previous quarter, and AddMonths
					// carries the year over. From month 2 it lands in month 11 of the previous
					// year, which gives quarter 4, months 10 to 12.
					today = today.AddMonths(-3);
					int trimester = (today.Month - 1) / 3 + 1;
					DateTime first = new DateTime(today.Year, 3 * trimester - 2, 1);
					DateTime last = new DateTime(today.Year, 3 * trimester, 28);
					return GetDateBetweenSQL(columnName, StartOfMonth(first), EndOfMonth(last));
				}
			case MatchType.LastYear:
				{
					// The range covers the whole previous calendar year.
					DateTime first = new DateTime(today.Year - 1, 1, 1);
					DateTime last = new DateTime(today.Year - 1, 12, 31);
					return GetDateBetweenSQL(columnName, StartOfMonth(first), EndOfMonth(last));
				}
			}

			// Thrown for any MatchType without a case here, such as StartsWith or Contains.
			throw new UnreachableCodeException();
		}

		private DateTime StartOfDay(DateTime date)
		{
			// Drops the time of day, which gives midnight of the same date.
			return date.Date;
		}

		/// <summary>
		/// The result stops at 23:59:59; ranges built from it also take in the fractions of a
		/// second after that.
		/// </summary>
		private DateTime EndOfDay(DateTime date)
		{
			// Starting from midnight discards any time of day in date before 23:59:59 is added.
			DateTime tmp = date.Date;
			tmp = tmp.AddHours(23);
			tmp = tmp.AddMinutes(59);
			tmp = tmp.AddSeconds(59);
			return tmp;
		}

		private DateTime StartOfMonth(DateTime date)
		{
			// Returns day 1 of date's month at midnight; the time of day is dropped.
			return new DateTime(date.Year, date.Month, 1);
		}

		private DateTime EndOfMonth(DateTime date)
		{
			// DaysInMonth picks the real last day, for example 30 for April and 29 for February in
			// a leap year. EndOfDay then moves the time to 23:59:59.
			return EndOfDay(new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month)));
		}

		private string DateTimeAsString(DateTime date)
		{
			// The "s" format gives the sortable yyyy-MM-ddTHH:mm:ss form, which is the same in
			// every culture and drops fractions of a second. The single quotes make the result an
			// SQL string literal.
			return string.Format("'{0}'", date.ToString("s"));
		}

		/// <summary>
		/// The range includes both ends, taking in the whole final second of date2.
		/// </summary>
		private string GetDateBetweenSQL(string columnName, DateTime date1, DateTime date2)
		{
			// The upper bound is exclusive. An end of day at 23:59:59 plus one second becomes the
			// next midnight, so the test is "before the next day's 00:00:00".
			return String.Format("({0} >= {1} AND {0} < {2})", columnName, DateTimeAsString(date1), DateTimeAsString(date2.AddSeconds(1)));
		}

		private string GetBoolSearchSQL(string columnName, BooleanSearchConditionData data)
		{
			// A true condition is compared as 1 and a false one as 0.
			return String.Format("{0} = {1}", columnName, data.Boolean ? 1 : 0);
		}

		private string GetColorSearchSQL(string columnName, ColorSearchConditionData data)
		{
			// The assertion runs only in debug builds; in release builds every match type yields
			// the same equality test.
			Debug.Assert(data.Options.Type == MatchType.Exact);
			return String.Format("{0} = {1}", columnName, data.Color);
		}

		private string GetNumericSearchSQL(string columnName, NumericSearchConditionData data)
		{
			// The numbers are written into the SQL text through String.Format. Between includes
			// both ends, unlike the half-open date ranges.
			switch (data.Options.Type)
			{
			case MatchType.Exact:
				return String.Format("{0} = {1}", columnName, data.Number1);
			case MatchType.Less:
				return String.Format("{0} < {1}", columnName, data.Number1);
			case MatchType.LessOrEqual:
				return String.Format("{0} <= {1}", columnName, data.Number1);
			case MatchType.Greater:
				return String.Format("{0} > {1}", columnName, data.Number1);
			case MatchType.GreaterOrEqual:
				return String.Format("{0} >= {1}", columnName, data.Number1);
			case MatchType.Between:
				return String.Format("({0} >= {1} AND {0} <= {2})", columnName, data.Number1, data.Number2);
			}
			// Thrown for match types without a case here, such as StartsWith or Today.
			throw new UnreachableCodeException();
		}

		private string GetStringSearchSQL(string columnName, StringSearchConditionData data)
		{
			// The escaped text is used below; EndOfString takes its length from the unescaped
			// text, since escaping can add characters.
			string escString = S(data.String);
			switch (data.Options.Type)
			{
			case MatchType.Exact:
				return String.Format("{0} = '{1}'", columnName, escString);

			case MatchType.StartsWith:
				// CHARINDEX returns the 1-based position of the first match, or 0 when there is
				// none. A result of 1 means the text sits at the very start of the column value.
				return String.Format("(CHARINDEX('{1}', {0}) = 1)", columnName, escString);

			// The Len check keeps the start position at 1 or more. A column value shorter than the
			// pattern fails this check before CHARINDEX runs.
			case MatchType.EndsWith:
				// The search starts where the value's tail begins, so the pattern must be found right
				// there. For a 10-character value and a 3-character pattern, that is position 10 - 3 + 1 = 8.
				return String.Format("(Len({0}) >= {2} AND CHARINDEX('{1}', {0}, Len({0}) - {2} + 1) = Len({0}) - {2} + 1)", columnName, escString, data.String.Length);

			// With or without the MatchCase option the fragment is the same, so case handling rests
			// on the column's collation.
			case MatchType.Contains:
				// Any position other than 0 means the text occurs somewhere in the column value.
				return String.Format("(CHARINDEX('{1}', {0}) <> 0)", columnName, escString);
			}
			throw new UnreachableCodeException();
		}

		/// <summary>
		/// Loads the specified folder messages (as a collection) and populates folder.Items collection.
		/// </summary>
		/// <param name="folder">Populated with the messages loaded.</param>
		/// <param name="loadContents"></param>
		/// <returns>Folder's items collection.</returns>
		private IMessageCollection LoadFolderMessagesImpl(IUser owner, IFolder folder, bool loadContents, IPersistenceTransaction transaction)
		{
			// Raises the shell's OperationInProgress flag for the whole load. The finally block
			// lowers it again, even when the load throws.
			IShellShim shell = Context.Shell;
			shell.OperationInProgress = true;
			try
			{
				return LoadFolderMessagesImplEx(owner, folder, loadContents, transaction);
			}
			finally
			{
				shell.OperationInProgress = false;
			}
		}

		private IMessageCollection LoadFolderMessagesImplEx(IUser owner, IFolder folder, bool loadContents, IPersistenceTransaction transaction)
		{
			IShellShim shell = Context.Shell;
			// BeginUpdate is paired with EndUpdate in the outer finally block. Every way out of
			// this method, including the early return and exceptions, therefore ends the update.
			folder.Items.BeginUpdate();
			try
			{
				// The folder's existing message children are removed first, so that the folder
				// ends up holding only the messages read below.
				folder.ClearChilden(typeof(IMessage));

				MessageCollection collection = new MessageCollection();
				// Messages are keyed by id. The recipient, attachment and content queries look up
				// these entries to attach their rows.
				Dictionary<Guid, Message> messageDict = new Dictionary<Guid, Message>();

				// Counts rows for the periodic shell.Yield calls.
				int ile = 0;

				// Core part of the folder's data - message headers are represented using native table columns
				using (IDbCommand command = BuildProcedure(transaction, "LoadFolderMessagesCore"))
				{
					// Every stored procedure here takes the same two arguments: the owner's id and
					// the folder's id.
					AddParam(command, "argUserId", owner.DataId);
					AddParam(command, "argFolderId", folder.DataId);

					using (IDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// Columns are read by position, so their order must match what
							// LoadFolderMessagesCore returns. Subject is column 9, in-response-to
							// column 11, Message-ID column 12 and color column 13.
							Guid msgId = reader.GetGuid(0);
							Guid accountId = reader.GetGuid(1);
							string uidl = reader.GetString(2);
							MessageFlags messageFlags = (MessageFlags)reader.GetInt32(3);
							DateTime timeSent = reader.GetDateTime(4);
							DateTime timeReceived = reader.GetDateTime(5);
							DateTime firstSaved = reader.GetDateTime(6);
							string from = reader.GetString(7);
							string sender = reader.IsDBNull(8) ? null : reader.GetString(8);
							string subject = reader.GetString(9);
							reader.GetString(10);
							string strIrt = reader.GetString(11);
							string messageId = reader.GetString(12);

							Message me = new Message();
							me.AccountId = accountId;

							me.UIDL = uidl;
							me.MessageFlags = messageFlags;
							me.DateSent = timeSent;
							me.DateReceived = timeReceived;
							me.DateFirstSaved = firstSaved;

							me.FromHeader.HeaderValue = from;

							// A null or empty Sender column leaves the message without a Sender.
							// Otherwise the stored text becomes the Sender header's value.
							if (sender == null || sender.Length == 0)
							{
								me.Sender = null;
							}
							else
							{
								me.SenderHeader.HeaderValue = sender;
							}


							me.Subject = subject;
							me.InResponseTo = strIrt;
							me.MessageId = messageId;
							me.Color = reader.GetInt32(13);

							// List the message also in given folder's item dictionary
							folder.Items.Add(me);

							IMessageOwnerCollection ownerFolders = me.OwnerFolders;
							// A newly created message is expected to have no owners, so the folder
							// becomes its owner. If it already has owners, the debug assertions
							// require exactly one, and it must be this same folder.
							if (ownerFolders.Empty)
							{
								// Set item/link for the owner folder's message
								ownerFolders.Add(folder);
							}
							else
							{
								Debug.Assert(ownerFolders.Count == 1);
								Debug.Assert(folder.DataId == ownerFolders[0].DataId);
							}

							InitializeDataItem(me, msgId);
							// Dirty is cleared last, after the property assignments and
							// InitializeDataItem, so the message is left without the Dirty flag
							// whatever those steps set.
							me.Flags &= ~DataItemFlags.Dirty;

							// add to the dictionary allows to use the main query results to
							// load the other message's details
							try
							{
								// A duplicate id makes Add throw, and the error is logged. The
								// first message with that id keeps receiving the later rows, and
								// only that message reaches the returned collection.
								messageDict.Add(msgId, me);
							}
							catch (Exception ex)
							{
								Velnelin.Core.BugTracker.Logger.ErrorFormat("LoadFolderMessagesCore produced a duplicate message Id ({0}) in LoadFolderMessagesImplEx for folder {1} ({2}). Exception caught: {3}",Utility.IdToString(msgId),folder.Name,Utility.IdToString(folder.DataId),ex.ToString());
							}
							// The pre-increment counts rows from 1, so Yield runs after the 50th
							// row, the 100th row and so on.
							if (0 == (++ile % 50))
							{
								shell.Yield();
							}
						}
					}
				}

				// With no messages, the three detail queries are skipped and an empty collection
				// is returned. The finally block still calls EndUpdate.
				if (messageDict.Count == 0)
				{
					// We don't need to check for recipients, attachments and contents if there are no messages
					return collection;
				}

				ile = 0;
				// Recipients of this folder
				// query the db for all message's recipients in this folder
				using (IDbCommand command = BuildProcedure(transaction, "LoadFolderMessagesRecipients"))
				{
					AddParam(command, "argUserId", owner.DataId);
					AddParam(command, "argFolderId", folder.DataId);
					using (IDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							Guid msgId = reader.GetGuid(0);
							Guid recipientId = reader.GetGuid(1);
							MessageRecipientKind kind = (MessageRecipientKind) reader.GetInt32(2);
							string recipientStr = reader.GetString(3);

							Message me;
							// A row whose message id was not loaded by the core query is logged
							// and dropped.
							if (!messageDict.TryGetValue(msgId, out me))
							{
								Velnelin.Core.BugTracker.Logger.ErrorFormat("In LoadFolderMessagesImplEx / LoadFolderMessagesRecipients query returned a messageId = {0} and recipientList = {1} for folder {2}/{3}, but the message has not been found in the messages dictionary.", Utility.IdToString(msgId), recipientStr, folder.Name, Utility.IdToString(folder.DataId));
							}
							else
							{
								// Only To, Cc and Bcc rows set a header; rows of any other kind
								// are ignored.
								switch (kind)
								{
								case MessageRecipientKind.To:
									me.ToHeader.HeaderValue = recipientStr;
									break;
								case MessageRecipientKind.Cc:
									me.CcHeader.HeaderValue = recipientStr;
									break;
								case MessageRecipientKind.Bcc:
									me.BccHeader.HeaderValue = recipientStr;
									break;
								}
							}
						}
					}
				}
				ile = 0;
				// Message attachments
				using (IDbCommand command = BuildProcedure(transaction, "LoadFolderMessagesAttachments"))
				{
					AddParam(command, "argUserId", owner.DataId);
					AddParam(command, "argFolderId", folder.DataId);
					using (IDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							Guid msgId = reader.GetGuid(0);
							// The attachment is read from column 1 onward before the lookup, so
							// rows for unknown messages are still read in full.
							IMessageAttachment att = ReadMessageAttachment(reader, 1, false);

							Message me;
							if (!messageDict.TryGetValue(msgId, out me))
							{
								Velnelin.Core.BugTracker.Logger.ErrorFormat("In LoadFolderMessagesImplEx / LoadFolderMessagesAttachments query returned a messageId = {0} and attId = {1} for folder {2}/{3}, but the message has not been found in the messages dictionary.", Utility.IdToString(msgId), Utility.IdToString(att.DataId), folder.Name,Utility.IdToString(folder.DataId));
							}
							else
							{
								me.Attachments.Add(att);
								if (0 == (++ile % 50))
								{
									shell.Yield();
								}
							}
						}
					}
				}
				// Contents are queried only when loadContents is set. Otherwise messages come back
				// with headers, recipients and attachments only.
				if (loadContents)
				{
					ile = 0;
					// Message contents
					using (IDbCommand command = BuildProcedure(transaction, "LoadFolderMessagesContents"))
					{
						AddParam(command, "argUserId", owner.DataId);
						AddParam(command, "argFolderId", folder.DataId);
						using (IDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								Guid msgId = reader.GetGuid(0);
								Guid cntId = reader.GetGuid(1);
								string type = reader.GetString(2);
								int cntLen = reader.GetInt32(3);
								string body;
								// A zero length skips GetBytes and gives an empty body.
								if (0 == cntLen)
								{
									body = "";
								}
								else
								{
									// The buffer is sized from the length in column 3 and filled
									// from column 4, starting at offset 0. All cntLen bytes are
									// then decoded as UTF-8.
									byte[] buf = new byte[cntLen];
									long redBytes = reader.GetBytes(4, 0, buf, 0, cntLen);
									body = Encoding.UTF8.GetString(buf, 0, cntLen);
								}

								Message me;
								if (!messageDict.TryGetValue(msgId, out me))
								{
									Velnelin.Core.BugTracker.Logger.ErrorFormat("In LoadFolderMessagesImplEx / LoadFolderMessagesContents query returned a messageId = {0} and cntI = {1} for folder {2}/{3}, but the message has not been found in the messages dictionary.",Utility.IdToString(msgId),Utility.IdToString(cntId),folder.Name,Utility.IdToString(folder.DataId));
								}
								else
								{
									// Each contents row adds one MessageContent, so a message can
									// end up with several contents of different types.
									me.Contents.Add(new MessageContent(type, body));
									if (0 == (++ile % 50))
									{
										shell.Yield();
									}
								}
							}
						}
					}
				}

				ile = 0;
				// The result holds each dictionary entry once, in the dictionary's enumeration
				// order rather than the core query's row order. Here Yield runs after every 100
				// messages.
				foreach (Message message in messageDict.Values)
				{
					collection.Add(message);
					if (0 == (++ile % 100))
					{
						shell.Yield();
					}
				}

				return collection;
			}
			finally
			{
				// Runs after the return value is computed, and also when an exception escapes.
				folder.Items.EndUpdate();
			}
		}

		/// <summary>
		/// Provides a filtered view into the message database.
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		private IMessageCollection LoadMessageCollectionImpl(IUser owner, IDataFilter filter, IMessageCollection collectionToUpdate, IPersistenceTransaction transaction)
		{
			// Wraps LoadMessageCollectionImplEx in the same OperationInProgress flag as
			// LoadFolderMessagesImpl, passing filter and collectionToUpdate through unchanged.
			IShellShim shell = Context.Shell;
			shell.OperationInProgress = true;
			try
			{
				return LoadMessageCollectionImplEx(owner, filter, collectionToUpdate, transaction);
			}
			finally
			{
				shell.OperationInProgress = false;
			}
		}
	}
}
