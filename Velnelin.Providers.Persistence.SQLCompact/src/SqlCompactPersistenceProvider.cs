/*
 * Stores users, saved searches and messages in an embedded SQL database as a plugin that can also
 * upgrade its schema. Each public write method with no transaction argument opens one with
 * BeginTransaction and passes it to its overload, which owns it: it runs the matching Impl method,
 * commits on success, rolls back and rethrows on failure, and disposes it. Read methods open a
 * transaction through BeginReadonlyTransaction, which is never begun or committed, and dispose it
 * after the Impl call returns. Initialize must run before any transaction is opened, because every
 * transaction is built from provider_, and all of them share compactLock_. The message property
 * dictionaries are filled in the constructor, so they are ready before any query is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Threading;
using log4net;
using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		private object sprocGuard_ = new object();

		private const int MaxMessageFullTextLen = 512;
		private const int MaxRecipientLen = 4000;
		private const int MaxSubjectLen = 4000;

		private IMessageDataProvider messageProvider_;
		private ISqlCompactPersistenceStorageProvider provider_;
		/// <summary>
		/// A single lock instance handed to every transaction this provider creates, so all of them
		/// coordinate through the same ReaderWriterLock.
		/// </summary>
		private ReaderWriterLock compactLock_ = new ReaderWriterLock();
		private IContentMetaDataRepository repository_;
		/// <summary>
		/// Stays null until Initialize runs; the constructor does not create it.
		/// </summary>
		private BinaryFormatter formatter_;
		private string connectionString_;

		/// <summary>
		/// Keys are message property names and values are Messages table columns;
		/// msgColumnProperties_ holds the exact reverse pairs, so a property added here needs its
		/// inverse entry there too.
		/// </summary>
		private Dictionary<string, string> msgPropertyColumns_;
		private Dictionary<string, string> msgColumnProperties_;
		/// <summary>
		/// Properties kept in child tables rather than in Messages columns, so they need a
		/// subquery; To, Cc and Bcc all resolve to the same table and key column.
		/// </summary>
		private Dictionary<string, string> msgPropertyJoinTables_;
		private Dictionary<string, string> msgPropertyJoinColumnKeys_;
		/// <summary>
		/// The first name in each array is the same column that msgPropertyJoinColumnKeys_ gives
		/// for that property.
		/// </summary>
		private Dictionary<string, string[]> msgPropertyJoinColumns_;

		// free sqls
		private Dictionary<string, string> sprocSqls_;
		private bool sprocsLoaded_;


		/// <summary>
		/// Only the metadata is built here; plugin dependencies are resolved later in Initialize.
		/// </summary>
		public SqlCompactPersistenceProvider() :
			base(new Guid("117e06bb-93d5-4c66-a027-7822548ca435"), "SqlCompactPersistenceProvider", "Embedded SQL database persistence provider")
		{
			InitializeMetaData();
		}

		/// <summary>
		/// Fills every lookup table used to turn message property names into SQL columns, join
		/// tables and key columns.
		/// </summary>
		private void InitializeMetaData()
		{
			// free sqls
			sprocSqls_ = new Dictionary<string, string>();

			// message properties translation to SQL table columns
			msgPropertyColumns_ = new Dictionary<string, string>();
			msgPropertyColumns_["Sent"] = "DateSent";
			msgPropertyColumns_["Received"] = "DateReceived";
			msgPropertyColumns_["From"] = "FromRecipient";
			msgPropertyColumns_["Sender"] = "SenderRecipient";
			msgPropertyColumns_["Subject"] = "Subject";
			msgPropertyColumns_["message.flags"] = "Flags";
			msgPropertyColumns_["message.account.id"] = "AccountId";
			msgPropertyColumns_["message.protocol.id"] = "ProtocolSpecificId";
			msgPropertyColumns_["message.correlation.id"] = "CorrelationId";
			msgPropertyColumns_["FirstSaved"] = "DateFirstSaved";
			msgPropertyColumns_["message.inresponseto.id"] = "InResponseTo";
			msgPropertyColumns_["message.id"] = "MessageMessageId";
			msgPropertyColumns_["message.color"] = "Color";

			// mesage properties translation from SQL table columns
			msgColumnProperties_ = new Dictionary<string, string>();
			msgColumnProperties_["DateSent"] = "Sent";
			msgColumnProperties_["DateReceived"] = "Received";
			msgColumnProperties_["FromRecipient"] = "From";
			msgColumnProperties_["SenderRecipient"] = "Sender";
			msgColumnProperties_["Subject"] = "Subject";
			msgColumnProperties_["Flags"] = "message.flags";
			msgColumnProperties_["AccountId"] = "message.account.id";
			msgColumnProperties_["ProtocolSpecificId"] = "message.protocol.id";
			msgColumnProperties_["CorrelationId"] = "message.correlation.id";
			msgColumnProperties_["DateFirstSaved"] = "FirstSaved";
			msgColumnProperties_["InResponseTo"] = "message.inresponseto.id";
			msgColumnProperties_["MessageMessageId"] = "message.id";
			msgColumnProperties_["Color"] = "message.color";

			// message properties which require subqueries - table names
			msgPropertyJoinTables_ = new Dictionary<string, string>();
			msgPropertyJoinTables_["To"] = "MessageRecipients";
			// Cc and Bcc copy the To entry, so To must be assigned first or the indexer throws
			// KeyNotFoundException.
			msgPropertyJoinTables_["Cc"] = msgPropertyJoinTables_["To"];
			msgPropertyJoinTables_["Bcc"] = msgPropertyJoinTables_["To"];
			msgPropertyJoinTables_["message.contents"] = "MessageContents";
			msgPropertyJoinTables_["message.attachments"] = "MessageAttachments";
			msgPropertyJoinTables_["message.headers"] = "MessageHeaders";

			// message properties which require subqueries - key columns
			msgPropertyJoinColumnKeys_ = new Dictionary<string, string>();
			msgPropertyJoinColumnKeys_["To"] = "MessageRecipientId";
			msgPropertyJoinColumnKeys_["Cc"] = msgPropertyJoinColumnKeys_["To"];
			msgPropertyJoinColumnKeys_["Bcc"] = msgPropertyJoinColumnKeys_["To"];
			msgPropertyJoinColumnKeys_["message.contents"] = "MessageContentId";
			msgPropertyJoinColumnKeys_["message.attachments"] = "MessageAttachmentId";
			msgPropertyJoinColumnKeys_["message.headers"] = "MessageHeaderId";

			// message properties which require subqueries - value columns
			msgPropertyJoinColumns_ = new Dictionary<string, string[]>();
			// To, Cc and Bcc each get their own array with the same contents rather than sharing
			// one instance.
			msgPropertyJoinColumns_["To"] = new string[] { "MessageRecipientId", "Kind", "Recipients" };
			msgPropertyJoinColumns_["Cc"] = new string[] { "MessageRecipientId", "Kind", "Recipients" };
			msgPropertyJoinColumns_["Bcc"] = new string[] { "MessageRecipientId", "Kind", "Recipients" };
			msgPropertyJoinColumns_["message.contents"] = new string[] { "MessageContentId", "ContentType", "Size", "Data" };
			msgPropertyJoinColumns_["message.attachments"] = new string[] { "MessageAttachmentId", "MimeType", "FileName", "Size", "ContentDisposition", "ContentId" };
			msgPropertyJoinColumns_["message.headers"] = new string[] { "MessageHeaderId", "Name", "Size", "Data" };
		}

		/// <summary>
		/// Resolves both required plugins from Context and fails at once if either is missing, so
		/// later calls can rely on provider_ and repository_ being set.
		/// </summary>
		protected override void Initialize()
		{
			formatter_ = new BinaryFormatter();

			// A null result means no plugin implements the storage interface; the exception names
			// a storageProvider argument even though none is passed in.
			provider_ = Context.GetPlugin<ISqlCompactPersistenceStorageProvider>();
			if (provider_ == null)
				throw new ArgumentException("storageProvider does not implement interface ISqlCompactPersistenceStorageProvider", "storageProvider");

			// A missing metadata repository raises InvalidOperationException with no message.
			repository_ = Context.GetPlugin<IContentMetaDataRepository>();
			if (repository_ == null)
				throw new InvalidOperationException();
		}

		/// <summary>
		/// Accepts only the listed version codes: the oldest is allowed only as a source and the
		/// newest only as a target, and any other value raises NotSupportedException before a
		/// transaction is opened. A source at or above the target passes this check, adds no
		/// statements and commits an empty transaction.
		/// </summary>
		public void UpgradeDatabase(int currentVersion, int newVersion)
		{
			if ((currentVersion != 20070201 &&
				currentVersion != 20070428 &&
				currentVersion != 20070520 &&
				currentVersion != 20070608 &&
				currentVersion != 20070619 &&
				currentVersion != 20070905) ||
				(newVersion != 20070428 &&
				newVersion != 20070520 &&
				newVersion != 20070608 &&
				newVersion != 20070619 &&
				newVersion != 20070905 &&
				newVersion != 20071102))
				throw new NotSupportedException();

			// The new transaction is handed to UpgradeDatabaseImpl, which commits or rolls it back
			// and disposes it.
			UpgradeDatabaseImpl(currentVersion, newVersion, BeginTransaction());
		}

		/// <summary>
		/// Collects every schema step between the two versions into one list, then runs them all in
		/// one transaction, so the database ends up either fully upgraded or unchanged.
		/// </summary>
		private void UpgradeDatabaseImpl(int currentVersion, int newVersion, IPersistenceTransaction transaction)
		{
			try
			{
				using (transaction)
				{
					List<string> upgradeSqlStrings = new List<string>();

					// Only this first step tests the source for an exact value; each later step
					// runs when the source is below its code and the target is at or above it.
					// Starting from the second accepted code and targeting the last, every step
					// except this first one is appended, in order.
					if (currentVersion == 20070201 && currentVersion < newVersion)
					{
						// New non-null columns are added as nullable, filled for existing rows,
						// then altered to NOT NULL, because existing rows would break the
						// constraint if it were set first.
						upgradeSqlStrings.AddRange(new string[]
						{
							"ALTER TABLE Messages ADD COLUMN InResponseTo NVARCHAR(80) NULL",
							"ALTER TABLE Messages ADD COLUMN MessageMessageId NVARCHAR(80) NULL",
							"ALTER TABLE Messages ADD COLUMN Color INT NULL",

							"UPDATE Messages SET InResponseTo = N'', MessageMessageId = CONVERT(NVARCHAR(80), NEWID()), Color = -1",

							"ALTER TABLE Messages ALTER COLUMN InResponseTo NVARCHAR(80) NOT NULL",
							"ALTER TABLE Messages ALTER COLUMN MessageMessageId NVARCHAR(80) NOT NULL",
							"ALTER TABLE Messages ALTER COLUMN Color INT NOT NULL",

							"CREATE INDEX Messages_InResponseTo ON Messages(InResponseTo)",
							"CREATE INDEX Messages_MessageMessageId ON Messages(MessageMessageId)",
							"CREATE INDEX Messages_Color ON Messages(Color)"
						});
					}

					if (newVersion >= 20070520 && currentVersion < 20070520)
					{
						upgradeSqlStrings.AddRange(new string[]
						{
							"ALTER TABLE Searches ADD COLUMN SearchFlags INT NULL",

							"UPDATE Searches SET SearchFlags = 0",

							"ALTER TABLE Searches ALTER COLUMN SearchFlags INT NOT NULL"
						});
					}

					if (newVersion >= 20070608 && currentVersion < 20070608)
					{
						upgradeSqlStrings.AddRange(new string[]
						{
							"ALTER TABLE ContactPersonalInfo ADD COLUMN ImageSize INT NULL",
							"ALTER TABLE ContactPersonalInfo ADD COLUMN ImageData IMAGE NULL",

							"UPDATE ContactPersonalInfo SET ImageSize = 0, ImageData = NULL",

							"ALTER TABLE ContactPersonalInfo ALTER COLUMN ImageSize INT NOT NULL",
						});
					}

					// FieldValue is narrowed to a nullable NVARCHAR(4000); the new size and data
					// columns are left NULL for existing rows.
					if (newVersion >= 20070619 && currentVersion < 20070619)
					{
						upgradeSqlStrings.AddRange(new string[]
						{
							"ALTER TABLE TopicEventItemFieldValues ALTER COLUMN FieldValue NVARCHAR(4000) NULL",
							"ALTER TABLE TopicEventItemFieldValues ADD COLUMN FieldValueSize INT NULL",
							"ALTER TABLE TopicEventItemFieldValues ADD COLUMN FieldValueData IMAGE NULL",

							"UPDATE TopicEventItemFieldValues SET FieldValueSize = NULL, FieldValueData = NULL"
						});
					}

					if (newVersion >= 20070905 && currentVersion < 20070905)
					{
						upgradeSqlStrings.AddRange(new string[]
						{
							"ALTER TABLE ContactPersonalInfo ADD COLUMN Notes NVARCHAR(1000) NULL",
							"UPDATE ContactPersonalInfo SET Notes = N''",
							"ALTER TABLE ContactPersonalInfo ALTER COLUMN Notes NVARCHAR(1000) NOT NULL",
						});
					}

					// Unlike the steps above, this one needs the target to equal the newest code
					// exactly; its two columns stay nullable and are not filled.
					if (newVersion == 20071102 && currentVersion < 20071102)
					{
						upgradeSqlStrings.AddRange(new string[]
						{
							"ALTER TABLE MessageAttachments ADD COLUMN ContentId NVARCHAR(255) NULL",
							"ALTER TABLE MessageAttachments ADD COLUMN ContentDisposition TINYINT NULL"
						});
					}

					try
					{
						// One command object is reused and only its text is swapped, so the
						// statements run in list order; that order matters because each UPDATE
						// must come before the ALTER that makes its column NOT NULL.
						using (IDbCommand cmd = BuildDynamicSql(transaction, ""))
							foreach (string sql in upgradeSqlStrings)
							{
								cmd.CommandText = sql;
								cmd.ExecuteNonQuery();
							}
						// Commit only after every statement has succeeded; a failure at any
						// statement rolls back all the earlier ones in the same upgrade.
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (PersistenceException) 
			{
				// A PersistenceException is rethrown unchanged, while any other exception is
				// logged and wrapped by CreatePersistenceException.
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// The transaction is constructed without calling Begin, and read paths dispose it without
		/// committing.
		/// </summary>
		public IPersistenceTransaction BeginReadonlyTransaction()
		{
			return new DbPersistenceTransaction(provider_, ConnectionString, compactLock_);
		}

		/// <summary>
		/// Callers receive the value returned by Begin, and write overloads later call Commit or
		/// Rollback on it.
		/// </summary>
		public IPersistenceTransaction BeginTransaction()
		{
			DbPersistenceTransaction tr = new DbPersistenceTransaction(provider_, ConnectionString, compactLock_);
			return tr.Begin();
		}

		/// <summary>
		/// The parent is only checked for null and is not passed on; the result is started exactly
		/// as BeginTransaction would start it, so its commit or rollback is separate from the
		/// parent's.
		/// </summary>
		public IPersistenceTransaction BeginNestedTransaction(IPersistenceTransaction parentTransaction)
		{
			Utility.EnsureNotNull(parentTransaction, "parentTransaction");

			return BeginTransaction();
		}

		#region IUserPersistence implementation

		/// <summary>
		/// If BeginTransaction itself throws, the error is logged and wrapped here; the overload it
		/// calls already wraps its own failures, so those pass straight through.
		/// </summary>
		public void Save(IUser user)
		{
			Utility.EnsureNotNull(user, "owner");

			try
			{
				Save(user, BeginTransaction());
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}


		/// <summary>
		/// Takes ownership of the transaction and disposes it on every path, so callers must not
		/// use it after the call. Any exception, including a PersistenceException thrown by
		/// SaveUserImpl, is logged and wrapped again by CreatePersistenceException.
		/// </summary>
		public void Save(IUser user, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(user, "user");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using (transaction)
				{
					try
					{
						SaveUserImpl(user, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Only a hash built from the login name and password is passed to the lookup; the plain
		/// password is not sent further.
		/// </summary>
		public IUser LoadUser(string loginName, string password)
		{
			Utility.EnsureNotNull(loginName, "loginName");
			Utility.EnsureNotNull(password, "password");

			string hash = User.CreateHash(loginName, password);

			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
					return LoadUserImpl(loginName, hash, transaction);
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Reads every user inside one read-only transaction that is disposed when the Impl call
		/// returns.
		/// </summary>
		public IUserCollection LoadUsers()
		{
			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
					return LoadUsersImpl(transaction);
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		#endregion



		#region ISearchPersistence implementation

		/// <summary>
		/// Unlike the write methods, owner is not null-checked here and goes straight to
		/// LoadSearchesImpl.
		/// </summary>
		public ISearchCollection LoadSearches(IUser owner)
		{
			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
					return LoadSearchesImpl(owner, transaction);
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		public void Save(IUser owner, ISearch search)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(search, "search");

			try
			{
				Save(owner, search, BeginTransaction());
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// The search is cast with as, so an ISearch that is not a Search reaches SaveSearchImpl as
		/// null.
		/// </summary>
		public void Save(IUser owner, ISearch search, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(search, "search");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using (transaction)
				{
					try
					{
						SaveSearchImpl(owner, search as Search, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Opens a write transaction for the delete; the overload below commits or rolls it back
		/// and disposes it.
		/// </summary>
		public void Delete(ISearch search)
		{
			Utility.EnsureNotNull(search, "search");

			try
			{
				Delete(search, BeginTransaction());
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Same ownership rules as the other transactional overloads; the as cast turns a
		/// non-Search argument into null.
		/// </summary>
		public void Delete(ISearch search, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(search, "search");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using (transaction)
				{
					try
					{
						DeleteSearchImpl(search as Search, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		#endregion



		#region IMessagePersistence implementation

		public void Save(IUser owner, IMessage message)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(message, "message");

			try
			{
				Save(owner, message, BeginTransaction());
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Saves the whole collection in one transaction, so either every message is written or,
		/// when any save fails, the rollback undoes all of them.
		/// </summary>
		public void Save(IUser owner, IMessageCollection messages)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(messages, "messages");

			try
			{
				Save(owner, messages, BeginTransaction());
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// The message is cast with as, so an IMessage that is not a Message reaches
		/// SaveMessageImpl as null.
		/// </summary>
		public void Save(IUser owner, IMessage message, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(message, "message");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using (transaction)
				{
					try
					{
						SaveMessageImpl(owner, message as Message, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		public void Save(IUser owner, IMessageCollection messages, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(messages, "messages");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using (transaction)
				{
					try
					{
						SaveMessagesImpl(owner, messages, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Only the flags of the given messages are written, through UpdateMessagesFlagsImpl inside
		/// one transaction.
		/// </summary>
		public void UpdateMessagesFlags(IMessageCollection messages)
		{
			Utility.EnsureNotNull(messages, "messages");

			try
			{
				UpdateMessagesFlags(messages, BeginTransaction());
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		public void UpdateMessagesFlags(IMessageCollection messages, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(messages, "messages");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using (transaction)
				{
					try
					{
						UpdateMessagesFlagsImpl(messages, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// A null collectionToUpdate is replaced with a new MessageCollection before loading, so
		/// the result is never built on null. The filter is stored on the result after the load
		/// finishes, and a PersistenceException is wrapped again here because there is no separate
		/// catch for it.
		/// </summary>
		public IMessageCollection Load(IUser owner, IDataFilter filter, IMessageCollection collectionToUpdate)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(filter, "filter");
			collectionToUpdate = collectionToUpdate != null ? collectionToUpdate : new MessageCollection();

			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
				{
					IMessageCollection messages = LoadMessageCollectionImpl(owner, filter, collectionToUpdate, transaction);
					messages.Filter = filter;
					return messages;
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// loadContents is passed through to the Impl method; this method only adds the null
		/// checks, the read-only transaction and the error wrapping.
		/// </summary>
		public IMessageCollection LoadFolderMessages(IUser owner, IFolder folder, bool loadContents)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(folder, "folder");

			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
				{
					return LoadFolderMessagesImpl(owner, folder, loadContents, transaction);
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// The saved search is run inside a read-only transaction; PersistenceException passes
		/// through unwrapped and other errors are logged and wrapped.
		/// </summary>
		public IMessageCollection SearchMessages(IUser owner, ISearch search)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(search, "search");

			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
					return SearchMessagesImpl(owner, search, transaction);
			}
			catch (PersistenceException)
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// The one-transaction convenience form; the overload below owns the transaction and
		/// disposes it.
		/// </summary>
		public void DeleteMessageAttachments(IMessageAttachmentsCollection messagesAttachments)
		{
			Utility.EnsureNotNull(messagesAttachments, "messagesAttachments");

			try
			{
				DeleteMessageAttachments(messagesAttachments, BeginTransaction());
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// All given attachments are deleted in one transaction and rolled back together if any
		/// deletion fails.
		/// </summary>
		public void DeleteMessageAttachments(IMessageAttachmentsCollection messagesAttachments, IPersistenceTransaction transaction)
		{
			Utility.EnsureNotNull(messagesAttachments, "messagesAttachments");
			Utility.EnsureNotNull(transaction, "transaction");

			try
			{
				using (transaction)
				{
					try
					{
						DeleteMessageAttachmentsImpl(messagesAttachments, transaction);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Same read-only pattern as SearchMessages, but returns topic events rather than messages.
		/// </summary>
		public ITopicCollection SearchTopicEvents(IUser owner, ISearch search)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(search, "search");

			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
					return SearchTopicEventsImpl(owner, search, transaction);
			}
			catch (PersistenceException) 
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// dataId is a value type, so there is no null check; the message is read inside a
		/// read-only transaction.
		/// </summary>
		public IMessage LoadMessage(Guid dataId)
		{
			try
			{
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
					return LoadMessageImpl(dataId, transaction);
			}
			catch (PersistenceException)
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		/// <summary>
		/// Opens a write transaction and hands it to the three-argument Delete, which is expected
		/// to commit or roll it back.
		/// </summary>
		public void Delete(IUser owner, IMessage message)
		{
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(message, "message");

			try
			{
				Delete(owner, message, BeginTransaction());
			}
			catch (PersistenceException)
			{
				throw;
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				throw CreatePersistenceException(x);
			}
		}

		#endregion
	}
}
