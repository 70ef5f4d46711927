/*
 * Implements part of the SQL Server Compact persistence provider: deleting and moving topics,
 * compacting and repairing the database file, counting read and unread items per topic, and
 * storing the data used for classification. The classification data covers word probabilities,
 * phishing links, training counters and the database identity. Most public methods come in pairs.
 * The overload without a transaction starts one with BeginTransaction or BeginReadonlyTransaction
 * and hands it to a second overload or an Impl method. That method commits on success, rolls back
 * on failure and disposes the transaction. Exceptions are logged through BugTracker.Logger and
 * passed to CreatePersistenceException, except that an existing PersistenceException from the
 * outer call is rethrown as is.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;

using Velnelin.Core;
using Classifier.Bayesian;
using System.Data.SqlServerCe;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		/// <summary>
		/// Starts a new writable transaction and hands it to the overload below, which commits or
		/// rolls it back and then disposes it.
		/// </summary>
		public void Delete(ITopic topic)
		{
			Utility.EnsureNotNull(topic, "topic");

			try
			{
				Delete(topic, BeginTransaction());
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		public void Delete(ITopic topic, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				// The using block takes ownership of the caller's transaction, so the transaction
				// is disposed here and must not be reused after this call returns or throws.
				using(transaction)
				{
					try
					{
						DeleteTopicImpl(topic, transaction);
						transaction.Commit();
					}
					catch
					{
						// Rollback runs before the exception leaves the using block, so the
						// transaction is undone before it is disposed.
						transaction.Rollback();
						throw;
					}
				}
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Unlike the other public entry points, this overload makes no null checks itself; the
		/// overload it calls makes them after BeginTransaction has already run.
		/// </summary>
		public void Move(ITopic topic, ICategory targetCategory)
		{
			try
			{
				Move(topic, targetCategory, BeginTransaction());
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		public void Move(ITopic topic, ICategory targetCategory, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(transaction, "transaction");
			Utility.EnsureNotNull(targetCategory, "targetCategory");

			// A topic with no category cannot be moved, so it is rejected with
			// InvalidOperationException before any transaction work starts.
			ICategory sourceCategory = topic.Category;

			if(sourceCategory == null)
			{
				throw new InvalidOperationException();
			}

			// The target must differ from the source. Matching either by reference or by DataId
			// counts as the same category, so two distinct objects for one stored category are
			// also rejected.
			if((object)sourceCategory == (object)targetCategory || sourceCategory.DataId == targetCategory.DataId)
			{
				throw new InvalidOperationException();
			}

			// A topic or target category carrying the Readonly flag rejects the move. These checks
			// run outside the try block, so these exceptions are not logged or wrapped.
			if((((IDataItem)topic).Flags & DataItemFlags.Readonly) != 0)
			{
				throw new InvalidOperationException();
			}

			if((((IDataItem)targetCategory).Flags & DataItemFlags.Readonly) != 0)
			{
				throw new InvalidOperationException();
			}

			try
			{
				using(transaction)
				{
					try
					{
						// The casts use "as", so a topic or category that is not the provider's
						// concrete Topic or Category type reaches MoveTopicImpl as null.
						MoveTopicImpl(topic as Topic, topic.Category as Category, targetCategory as Category, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Holds the write side of compactLock_ for the whole operation, so compaction does not
		/// overlap other holders of that lock.
		/// </summary>
		public void CompactAndRepairDatabase()
		{
			using(ScopedWriteLock lck = new ScopedWriteLock(compactLock_))
			{
				CompactAndRepairDatabaseImpl();
			}
		}

		private void CompactAndRepairDatabaseImpl()
		{
			// DbPersistenceTransaction.StaticDispose runs before SqlCeEngine opens the database
			// file.
			DbPersistenceTransaction.StaticDispose();

			// The database path is fixed under the user's local application data folder and is not
			// taken from provider settings.
			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string gen9Path = Path.Combine(localAppData, "Jalrilix");
			string velnelinPath = Path.Combine(gen9Path, "Velnelin");
			string dbPath = Path.Combine(velnelinPath, "Velnelin.sdb");
			string fullDbPath = Path.GetFullPath(dbPath);
			string fullDbDir = Path.GetDirectoryName(fullDbPath);
			// The compacted copy is written beside the original with the suffix ".compact", so
			// Velnelin.sdb is compacted into Velnelin.sdb.compact.
			string newName = String.Format("{0}.compact", fullDbPath);

			string oldConnStr = String.Format("Max Database Size=4091;Data Source={0}", fullDbPath);
			string newConnStr = String.Format("Max Database Size=4091;Data Source={0}", newName);

			try
			{
				using(SqlCeEngine engine = new SqlCeEngine(oldConnStr))
				{
					// Repair with RecoverCorruptedRows runs only when Verify reports a problem;
					// Shrink and Compact then run in every case.
					if(!engine.Verify())
						engine.Repair(null, RepairOption.RecoverCorruptedRows);

					engine.Shrink();
					engine.Compact(newConnStr);
					// The original file is deleted and the compacted copy is renamed into its
					// place, so later connections open the compacted database under the old name.
					File.Delete(fullDbPath);
					File.Move(newName, fullDbPath);
				}
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Caught exception: {0}", ex);
				throw;
			}
		}

		/// <summary>
		/// Reads inside a read-only transaction that is disposed without a commit.
		/// </summary>
		public IItemCountContainer GetContentItemCounts(IUser owner)
		{
			Utility.EnsureNotNull(owner, "owner");

			try
			{
				using(IPersistenceTransaction transaction = BeginReadonlyTransaction())
				{
					return GetContentItemCountsImpl(owner, transaction);
				}
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Issues one DELETE per IMessageAttachments entry, covering all attachment ids of that
		/// entry in a single IN list built by BuildList.
		/// </summary>
		private void DeleteMessageAttachmentsImpl(IMessageAttachmentsCollection messagesAttachments, IPersistenceTransaction transaction)
		{
			string sql;
			IDbCommand command;
			List<string> keys;

			foreach(IMessageAttachments attachments in messagesAttachments)
			{
				keys = new List<string>();

				foreach(IMessageAttachment attachment in attachments.Attachments)
				{
					keys.Add(Utility.IdToString(attachment.DataId));
				}

				string ids = BuildList(keys, true).ToString();
				sql = String.Format("DELETE MessageAttachments WHERE MessageAttachmentId IN ({0});",
					ids);

				command = BuildDynamicSql(transaction, sql);
				try
				{
					command.ExecuteNonQuery();
				}
				finally
				{
					if(command != null)
						command.Dispose();
				}

				// Each attachment is invalidated only after its DELETE has run, so a failed DELETE
				// leaves its attachments uninvalidated.
				foreach(IMessageAttachment attachment in attachments.Attachments)
				{
					InvalidateDataItem(attachment);
				}
			}
		}

		/// <summary>
		/// Returns a two-level tree. The root ItemCountGroup has no id and holds one ItemCountGroup
		/// per category id, and each of those holds one ItemCount per topic id.
		/// </summary>
		private IItemCountContainer GetContentItemCountsImpl(IUser owner, IPersistenceTransaction transaction)
		{
			// Bit 1 of MessageState splits each topic's events. States 0, 1 and 3 give UnreadItems
			// 1 (state 0) and ReadItems 2 (states 1 and 3). Topics with no rows in TopicEvents do
			// not appear.
			string sql = @"
            SELECT
                Topics.CategoryId,
                Topics.TopicId,
                SUM(CASE WHEN (MessageState & 1) = 0 THEN 1 ELSE 0 END) AS UnreadItems,
                SUM(CASE WHEN (MessageState & 1) <> 0 THEN 1 ELSE 0 END) AS ReadItems
            FROM
                TopicEvents
            INNER JOIN
                Topics
            ON
                TopicEvents.TopicId = Topics.TopicId
            GROUP BY
                Topics.CategoryId, Topics.TopicId";

			Dictionary<Guid, ItemCountGroup> groupsById = new Dictionary<Guid, ItemCountGroup>();

			IDbCommand command = BuildDynamicSql(transaction, sql);
			try
			{
				using(IDataReader reader = command.ExecuteReader())
				while(reader.Read())
				{
					Guid groupId = reader.GetGuid(0);
					Guid itemId = reader.GetGuid(1);
					int readCount = Convert.ToInt32(reader.GetValue(2));
					int unreadCount = Convert.ToInt32(reader.GetValue(3));

					ItemCountGroup icg = null;

					// Groups are created lazily the first time a category id appears in the result
					// rows.
					if(!groupsById.TryGetValue(groupId, out icg))
					{
						icg = new ItemCountGroup(groupId);
						groupsById.Add(groupId, icg);
					}

					// If a topic id were already present in its group, the first ItemCount would
					// be kept and the later row ignored. The GROUP BY yields each category and
					// topic pair once.
					ItemCount ic = icg.GetById(itemId) as ItemCount;

					if(ic == null)
					{
						ic = new ItemCount(itemId, unreadCount, readCount);
						icg.Items.Add(ic);
					}
				}
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}

			ItemCountGroup resultGroup = new ItemCountGroup();

			foreach(ItemCountGroup icg in groupsById.Values)
				resultGroup.Items.Add(icg);

			return resultGroup;
		}

		/// <summary>
		/// Chooses the delete path by item kind. Messages and folders use their own Impl methods,
		/// and rules call the RuleDelete procedure with the id as a string. Any other kind throws
		/// NotImplementedException.
		/// </summary>
		private void DeleteByIdImpl(IUser owner, DataItemKind itemDataKind, Guid itemDataId, IPersistenceTransaction transaction)
		{
			switch(itemDataKind)
			{
				case DataItemKind.Message:
					DeleteMessageImpl(owner, itemDataId, transaction);
					break;
				case DataItemKind.Folder:
					DeleteFolderImpl(owner, itemDataId, transaction);
					break;
				case DataItemKind.Rule:
					using (IDbCommand command = BuildProcedure(transaction, "RuleDelete"))
					{
						AddParam(command, "argId", Utility.IdToString(itemDataId));
						command.ExecuteNonQuery();
					}
					break;
				default:
					throw new NotImplementedException();
			}
		}
		
		/// <summary>
		/// Fills the caller's dictionary, which is cleared first by the Impl method, inside a
		/// read-only transaction.
		/// </summary>
		public void LoadCategoryWordProbabilites(IUser owner, string category, IDictionary<string, WordProbability> wordProbabilities)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(wordProbabilities, "wordProbabilities");

			try
			{
				using(IPersistenceTransaction transaction = BeginReadonlyTransaction())
				{
					LoadCategoryWordProbabilitesImpl(owner, category, wordProbabilities, transaction);
				}
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		public void SaveCategoryWordProbabilities(IUser owner, string category, IDictionary<string, WordProbability> wordProbabilities)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(wordProbabilities, "wordProbabilities");

			try
			{
				SaveCategoryWordProbabilities(owner, category, wordProbabilities, BeginTransaction());
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Takes ownership of the transaction. The save is committed here, or rolled back on any
		/// failure, and the transaction is disposed either way.
		/// </summary>
		public void SaveCategoryWordProbabilities(IUser owner, string category, IDictionary<string, WordProbability> wordProbabilities, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(wordProbabilities, "wordProbabilities");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using(transaction)
				{
					try
					{
						SaveCategoryWordProbabilitiesImpl(owner, category, wordProbabilities, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		public void ClearClassificationKnowledgeBase(IUser owner)
		{
			Utility.EnsureNotNull(owner, "owner");

			try
			{
				ClearClassificationKnowledgeBase(owner, BeginTransaction());
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Runs the whole clear in one transaction, so a failure in any of its three steps rolls
		/// back all of them.
		/// </summary>
		public void ClearClassificationKnowledgeBase(IUser owner, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using(transaction)
				{
					try
					{
						ClearClassificationKnowledgeBaseImpl(owner, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Uses a writable transaction even though the method returns data, because it also inserts
		/// the links not yet stored.
		/// </summary>
		public IPhishingEntryCollection GetNewPhishingEntries(IUser owner, IPhishingEntryCollection entries)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(entries, "entries");

			try
			{
				using(IPersistenceTransaction transaction = BeginTransaction())
				{
					try
					{
						IPhishingEntryCollection newEntries = GetNewPhishingEntries(owner, entries, transaction);
						transaction.Commit();
						return newEntries;
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		public void LoadTrainingCounters(out int spamTrainings, out int nonSpamTrainings, out int phishTrainings, out int nonPhishTrainings)
		{
			try
			{
				using(IPersistenceTransaction transaction = BeginReadonlyTransaction())
				{
					LoadTrainingCountersImpl(out spamTrainings, out nonSpamTrainings, out phishTrainings, out nonPhishTrainings, transaction);
				}
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		public void UpdateTrainingCounters(int spamTrainings, int nonSpamTrainings, int phishTrainings, int nonPhishTrainings)
		{
			try
			{
				UpdateTrainingCounters(spamTrainings, nonSpamTrainings, phishTrainings, nonPhishTrainings, BeginTransaction());
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Takes ownership of the transaction, as the public overloads do, and overwrites the
		/// stored counters with the given values.
		/// </summary>
		private void UpdateTrainingCounters(int spamTrainings, int nonSpamTrainings, int phishTrainings, int nonPhishTrainings, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using(transaction)
				{
					try
					{
						UpdateTrainingCountersImpl(spamTrainings, nonSpamTrainings, phishTrainings, nonPhishTrainings, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Returns Guid.Empty and version 0 when no identity row exists, as set by
		/// LoadIdentityImpl.
		/// </summary>
		public void LoadIdentity(out Guid id, out int dbVersion)
		{
			try
			{
				using(IPersistenceTransaction transaction = BeginReadonlyTransaction())
				{
					LoadIdentityImpl(out id, out dbVersion, transaction);
				}
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		public void UpdateIdentity(Guid id, int dbVersion)
		{
			try
			{
				UpdateIdentity(id, dbVersion, BeginTransaction());
			}
			catch(PersistenceException) { throw; }
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Takes ownership of the transaction and commits or rolls back the single UpdateIdentity
		/// procedure call.
		/// </summary>
		private void UpdateIdentity(Guid id, int dbVersion, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using(transaction)
				{
					try
					{
						UpdateIdentityImpl(id, dbVersion, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex);
				throw CreatePersistenceException(ex);
			}
		}

		/// <summary>
		/// Returns only the entries whose URL was not yet stored for this owner, inserting each of
		/// them as it goes.
		/// </summary>
		private IPhishingEntryCollection GetNewPhishingEntries(IUser owner, IPhishingEntryCollection entries, IPersistenceTransaction transaction)
		{
			string ownerId = Utility.IdToString(owner.DataId);
			Dictionary<string, IPhishingEntry> uniqueEntriesByUrl = new Dictionary<string, IPhishingEntry>();
			List<string> urls = new List<string>();

			foreach(IPhishingEntry entry in entries)
			{
				string url = entry.Url;

				urls.Add(url);
				// Keying by URL drops duplicates, and the last entry with a given URL wins. The
				// urls list keeps every occurrence for the IN list.
				uniqueEntriesByUrl[url] = entry;
			}

			string allUrls = BuildList(urls, true).ToString();

			string sql = String.Format(@"
                SELECT
                    Link
                FROM
                    PhishingEntries
                WHERE
                    UserId = '{0}'
                AND
                    Link IN ({1});", ownerId, allUrls);

			IDbCommand command = BuildDynamicSql(transaction, sql);
			try
			{
				IDataReader reader = null;
				try
				{
					reader = command.ExecuteReader();

					while(reader.Read())
					{
						string url = reader.GetString(0);

						// Every link already stored for this owner is removed from the dictionary,
						// leaving only new ones. With input a, b, a and a already stored, only b
						// remains.
						uniqueEntriesByUrl.Remove(url);
					}
				}
				finally
				{
					if(reader != null)
						reader.Dispose();
				}
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}

			int count = uniqueEntriesByUrl.Values.Count;

			PhishingEntryCollection newEntries = new PhishingEntryCollection(count);

			// With nothing new, no insert procedure is built and an empty collection is returned.
			if(count > 0)
			{
				command = BuildProcedure(transaction, "AddPhishingEntry");
				try
				{
					// The three parameters are created once with placeholder values and their
					// values are reset for each row, so one command serves all inserts.
					IDataParameter paramId = AddParam(command, "argId", String.Empty);
					IDataParameter paramUserId = AddParam(command, "argUserId", ownerId);
					IDataParameter paramLink = AddParam(command, "argLink", String.Empty);

					foreach(IPhishingEntry entry in uniqueEntriesByUrl.Values)
					{
						// Each inserted row gets a fresh id from Utility.NewIdString.
						paramId.Value = Utility.NewIdString();
						paramUserId.Value = ownerId;
						paramLink.Value = entry.Url;

						command.ExecuteNonQuery();

						newEntries.Add(entry);
					}
				}
				finally
				{
					if(command != null)
						command.Dispose();
				}
			}

			return newEntries;
		}

		private void LoadTrainingCountersImpl(out int spamTrainings, out int nonSpamTrainings, out int phishTrainings, out int nonPhishTrainings, IPersistenceTransaction transaction)
		{
			// The out values default to zero, so a missing statistics row reads as no trainings at
			// all.
			spamTrainings = 0;
			nonSpamTrainings = 0;
			phishTrainings = 0;
			nonPhishTrainings = 0;

			IDbCommand command = BuildProcedure(transaction, "LoadClassificationStatistics");
			try
			{
				IDataReader reader = command.ExecuteReader();
				try
				{
					// Only the first row is read, in column order spam, non-spam, phish,
					// non-phish; any further rows are ignored.
					if(reader.Read())
					{
						spamTrainings = reader.GetInt32(0);
						nonSpamTrainings = reader.GetInt32(1);
						phishTrainings = reader.GetInt32(2);
						nonPhishTrainings = reader.GetInt32(3);
					}
				}
				finally
				{
					if(reader != null)
						reader.Dispose();
				}
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}
		}

		private void UpdateTrainingCountersImpl(int spamTrainings, int nonSpamTrainings, int phishTrainings, int nonPhishTrainings, IPersistenceTransaction transaction)
		{
			using(IDbCommand command = BuildProcedure(transaction, "UpdateClassificationStatistics"))
			{
				AddParam(command, "argSpamTrainings", spamTrainings);
				AddParam(command, "argNonSpamTrainings", nonSpamTrainings);
				AddParam(command, "argPhishTrainings", phishTrainings);
				AddParam(command, "argNonPhishTrainings", nonPhishTrainings);

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Both out values are set before the query, so Guid.Empty and 0 come back when
		/// LoadIdentity returns no row.
		/// </summary>
		private void LoadIdentityImpl(out Guid id, out int dbVersion, IPersistenceTransaction transaction)
		{
			id = Guid.Empty;
			dbVersion = 0;

			IDbCommand command = BuildProcedure(transaction, "LoadIdentity");
			try
			{
				IDataReader reader = command.ExecuteReader();
				try
				{
					if(reader.Read())
					{
						id = reader.GetGuid(0);
						dbVersion = reader.GetInt32(1);
					}
				}
				finally
				{
					if(reader != null)
						reader.Dispose();
				}
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}
		}

		private void UpdateIdentityImpl(Guid id, int dbVersion, IPersistenceTransaction transaction)
		{
			using(IDbCommand command = BuildProcedure(transaction, "UpdateIdentity"))
			{
				AddParam(command, "argVelnelinId", id);
				AddParam(command, "argDatabaseVersion", dbVersion);

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Clears the owner's classification data and phishing entries, then sets the training
		/// counters to zero. UpdateClassificationStatistics receives no user id, so the counter
		/// reset is not limited to this owner.
		/// </summary>
		private void ClearClassificationKnowledgeBaseImpl(IUser owner, IPersistenceTransaction transaction)
		{
			IDbCommand command = BuildProcedure(transaction, "ClearClassificationKnowledgeBase");
			try
			{
				// Here the owner id is passed as DataId directly, not converted with
				// Utility.IdToString as in the other queries.
				AddParam(command, "argUserId", owner.DataId);
				command.ExecuteNonQuery();
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}

			command = BuildProcedure(transaction, "ClearPhishingEntries");
			try
			{
				AddParam(command, "argUserId", owner.DataId);
				command.ExecuteNonQuery();
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}

			UpdateTrainingCountersImpl(0, 0, 0, 0, transaction);
		}

		private void LoadCategoryWordProbabilitesImpl(IUser owner, string category, IDictionary<string, WordProbability> wordProbabilities, IPersistenceTransaction transaction)
		{
			IShellShim shell = Context.Shell;
			// The dictionary is emptied first, so on return it holds only this category's words.
			wordProbabilities.Clear();

			string sql = String.Format("SELECT ProbabilityId, Word, MatchCount, NonMatchCount FROM WordProbabilities WHERE UserId='{0}' AND Category='{1}'", Utility.IdToString(owner.DataId), S(category));
			int yieldAfter = 0;

			IDbCommand command = BuildDynamicSql(transaction, sql);
			try
			{
				IDataReader reader = command.ExecuteReader();
				try
				{
					while(reader.Read())
					{
						Guid probId = reader.GetGuid(0);
						string word = reader.GetString(1);
						int matchCount = reader.GetInt32(2);
						int nonMatchCount = reader.GetInt32(3);

						WordProbability wp = new WordProbability(probId, category, word, matchCount, nonMatchCount);

						WordProbability old = null;

						// Repeated rows for the same word are summed. Rows "free" (3, 1) and
						// "free" (2, 4) give one entry with counts (5, 5) and the later row's
						// ProbabilityId.
						if(wordProbabilities.TryGetValue(word, out old))
						{
							wp = new WordProbability(probId, category, word, matchCount + old.MatchingCount, nonMatchCount + old.NonMatchingCount);
							wordProbabilities[word] = wp;
						}
						else
						{
							wordProbabilities.Add(word, wp);
						}

						// yield every 100 iterations so we don't hog the CPU
						if((++yieldAfter % 100) == 0)
						{
							shell.Yield();
						}
					}
				}
				finally
				{
					if(reader != null)
						reader.Dispose();
				}
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}
		}
	}
}
