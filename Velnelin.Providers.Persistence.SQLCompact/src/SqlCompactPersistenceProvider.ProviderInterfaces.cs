/*
 * Public entry points of a SQL Compact persistence provider: each checks its arguments, opens a
 * transaction, hands the work to a matching Impl method and turns failures into persistence
 * exceptions. Read methods open a read-only transaction in a using block and return or fill in
 * what the Impl produces. Write and delete methods come in pairs: the overload without a
 * transaction begins one and passes it to the overload that takes one, and that overload disposes
 * it, commits on success and rolls back on any exception. Failures inside the try blocks are
 * logged and wrapped by CreatePersistenceException. Some methods pass a PersistenceException
 * through unchanged, while others wrap it again. The single-item Refresh methods throw for remote
 * items and do nothing for items not flagged as partial.
 */
using System;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Providers.Persistence.SQLCompact {
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider {
		#region IPersistenceProvider

		/// <summary>
		/// Reads the property collection stored for this owner and key. The Impl's result is
		/// returned from inside the using block, so the read-only transaction is disposed only
		/// after the value has been produced.
		/// </summary>
		public IPropertyCollection Load(IUser owner, string key) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(key, "key");

			// There is no separate PersistenceException catch here, so an exception of that type
			// from the Impl is logged and wrapped like any other.
			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					return LoadPropertyCollectionImpl_Fast(owner, key, transaction);
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Saves a property collection.
		/// </summary>
		public void Save(
			IUser owner,
			string key,
			IPropertyCollection data,
			IPersistenceTransaction transaction
			) {
			// These checks run before the try, so a failing check reaches the caller without being
			// logged or wrapped.
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(key, "key");
			Utility.EnsureNotNull(data, "data");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				// The using block takes ownership of the caller's transaction: it is disposed when
				// this method returns or throws, so the caller must not use it after the call.
				using (transaction) {
					// Commit comes after the Impl and inside the inner try, so an exception from
					// the Impl or from Commit itself triggers a rollback.
					try {
						SavePropertyCollectionImpl_Fast(owner, key, data, transaction);
						transaction.Commit();
					}
					catch {
						// Rolling back before the rethrow undoes partial writes, and the bare
						// throw keeps the original stack for the outer handler, which then logs
						// and wraps it.
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				// The outer catch sees the exception after the using block has disposed the
				// transaction, whether the work committed or rolled back.
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Deletes a Data Item.
		/// </summary>
		public void DeleteById(
			IUser owner,
			DataItemKind itemDataKind,
			Guid itemDataId) {
			Utility.EnsureNotNull(owner, "owner");

			// BeginTransaction's result goes straight to the four-argument overload, which owns
			// and disposes it. If BeginTransaction throws, there is no transaction to clean up and
			// the outer catch handles the failure.
			try {
				DeleteById(owner, itemDataKind, itemDataId, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Same commit-or-rollback sequence as Save, but it runs DeleteByIdImpl for the item
		/// identified by kind and id.
		/// </summary>
		public void DeleteById(
			IUser owner,
			DataItemKind itemDataKind,
			Guid itemDataId,
			IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						DeleteByIdImpl(owner, itemDataKind, itemDataId, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion

		#region IMessageProvider

		public void Refresh(IMessage message, IDataFilter filter) {
			Utility.EnsureNotNull(message, "message");
			Utility.EnsureNotNull(filter, "filter");
			#region PRECONDITIONS
			// A remote message cannot be refreshed from the local store, so this is rejected
			// before any transaction is opened; the exception is outside the try and is not
			// wrapped.
			if ((message.Flags & DataItemFlags.Remote) != 0) {
				throw new InvalidOperationException();
			}
			// Only partially loaded messages need completing. For example, Flags = Partial
			// continues, Flags with no Partial bit returns at once, and Remote | Partial has
			// already thrown above.
			if ((message.Flags & DataItemFlags.Partial) == 0) {
				return;
			}
			#endregion PRECONDITIONS

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					// The message is cast to the concrete Message type before being handed to the
					// Impl, which fills it in place inside the read-only transaction.
					RefreshMessageImpl(message as Message, filter, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Fills the given attachment in place from the store. Nothing is returned; the caller
		/// reads the loaded data from the same object.
		/// </summary>
		public void Load(IMessageAttachment messageAttachment) {
			Utility.EnsureNotNull(messageAttachment, "messageAttachment");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					LoadMessageAttachmentImpl(messageAttachment, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Looks up one attachment of the message by its content id. loadAttachmentData is passed
		/// through to the Impl, which decides whether the attachment's data is read as well.
		/// </summary>
		public IMessageAttachment LoadAttachment(
			IUser owner,
			IMessage message,
			string attachmentContentId,
			bool loadAttachmentData
			) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(message, "message");
			Utility.EnsureNotNull(attachmentContentId, "attachmentContentId");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					return LoadAttachmentImpl(message, attachmentContentId, loadAttachmentData, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Asks the Impl which of the given protocol-specific message ids for the account are not
		/// in the store, and returns that collection from within the read-only transaction.
		/// </summary>
		public IStringCollection GetNonExistingMessages(
			string accountId,
			IStringCollection protocolSpecificMessageIds
			) {
			Utility.EnsureNotNull(accountId, "accountId");
			Utility.EnsureNotNull(protocolSpecificMessageIds, "protocolSpecificMessageIds");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					return GetNonExistingMessagesImpl(accountId, protocolSpecificMessageIds, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion

		#region IDocumentProvider

		/// <summary>
		/// Same guard order as the message Refresh: remote documents throw, non-partial ones
		/// return, and only partial ones are filled in by RefreshDocumentImpl.
		/// </summary>
		public void Refresh(IDocument document, IDataFilter filter) {
			Utility.EnsureNotNull(document, "document");
			Utility.EnsureNotNull(filter, "filter");
			#region PRECONDITIONS
			if ((document.Flags & DataItemFlags.Remote) != 0) {
				throw new InvalidOperationException();
			}
			if ((document.Flags & DataItemFlags.Partial) == 0) {
				return;
			}
			#endregion PRECONDITIONS

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshDocumentImpl(document as Document, filter, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Folders follow the same rule: remote throws before any database access, non-partial
		/// returns, and partial folders are completed in a read-only transaction.
		/// </summary>
		public void Refresh(IFolder folder, IDataFilter filter) {
			Utility.EnsureNotNull(folder, "folder");
			Utility.EnsureNotNull(filter, "filter");
			#region PRECONDITIONS
			if ((folder.Flags & DataItemFlags.Remote) != 0) {
				throw new InvalidOperationException();
			}
			if ((folder.Flags & DataItemFlags.Partial) == 0) {
				return;
			}
			#endregion PRECONDITIONS

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshFolderImpl(folder as Folder, filter, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion

		#region IDataLinkProvider

		/// <summary>
		/// Data links use the same remote and partial checks before RefreshDataLinkImpl fills the
		/// link in place.
		/// </summary>
		public void Refresh(IDataLink dataLink, IDataFilter filter) {
			Utility.EnsureNotNull(dataLink, "dataLink");
			Utility.EnsureNotNull(filter, "filter");
			#region PRECONDITIONS
			if ((dataLink.Flags & DataItemFlags.Remote) != 0) {
				throw new InvalidOperationException();
			}
			if ((dataLink.Flags & DataItemFlags.Partial) == 0) {
				return;
			}
			#endregion PRECONDITIONS

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshDataLinkImpl(dataLink as DataLink, filter, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion

		#region IContactProvider

		/// <summary>
		/// Contacts use the same remote and partial checks before RefreshContactImpl fills the
		/// contact in place.
		/// </summary>
		public void Refresh(IContact contact, IDataFilter filter) {
			Utility.EnsureNotNull(contact, "contact");
			Utility.EnsureNotNull(filter, "filter");
			#region PRECONDITIONS
			if ((contact.Flags & DataItemFlags.Remote) != 0) {
				throw new InvalidOperationException();
			}
			if ((contact.Flags & DataItemFlags.Partial) == 0) {
				return;
			}
			#endregion PRECONDITIONS

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshContactImpl(contact as Contact, filter, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion

		/// <summary>
		/// Calls the Impl directly, with no argument check, transaction, logging or wrapping, so
		/// whatever it throws reaches the caller unchanged.
		/// </summary>
		public void __DeleteAllCategoryStuff(TopicStuff what) {
			__DeleteAllCategoryStuffImpl(what);
		}

		#region ISysFilterProvider

		/// <summary>
		/// Saves the categories in a new write transaction by delegating to the three-argument
		/// overload, which commits or rolls back and disposes it.
		/// </summary>
		public void Save(IUser owner, ICategoryCollection categories) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(categories, "categories");

			try {
				Save(owner, categories, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Owns and disposes the given transaction. SaveCategoriesImpl and Commit share one inner
		/// try, so a failure in either rolls back the whole save.
		/// </summary>
		public void Save(IUser owner, ICategoryCollection categories, IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(categories, "categories");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						SaveCategoriesImpl(owner, categories, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Saves the topics in a new write transaction; PersistenceException from the inner
		/// overload is passed on without a second wrap.
		/// </summary>
		public void Save(IUser owner, ITopicCollection topics) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(topics, "topics");

			try {
				Save(owner, topics, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Owns and disposes the given transaction, rolling back if SaveTopicsImpl or Commit
		/// throws.
		/// </summary>
		public void Save(IUser owner, ITopicCollection topics, IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(topics, "topics");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						SaveTopicsImpl(owner, topics, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Saves the rules in a new write transaction through the transaction-taking overload.
		/// </summary>
		public void Save(IUser owner, IRuleCollection rules) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(rules, "rules");

			try {
				Save(owner, rules, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Owns and disposes the given transaction, rolling back if SaveRulesImpl or Commit throws.
		/// </summary>
		public void Save(IUser owner, IRuleCollection rules, IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(rules, "rules");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						SaveRulesImpl(owner, rules, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Saves the topic events in a new write transaction through the transaction-taking
		/// overload.
		/// </summary>
		public void Save(IUser owner, ITopicEventCollection events) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(events, "topicItemGroups");

			try {
				Save(owner, events, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Owns and disposes the given transaction, rolling back if SaveTopicEventsImpl or Commit
		/// throws.
		/// </summary>
		public void Save(IUser owner, ITopicEventCollection events, IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(events, "topicItemGroups");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						SaveTopicEventsImpl(owner, events, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Saves the topic event items in a new write transaction through the transaction-taking
		/// overload.
		/// </summary>
		public void Save(IUser owner, ITopicEventItemCollection items) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(items, "items");

			try {
				Save(owner, items, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Owns and disposes the given transaction, rolling back if SaveTopicEventItemsImpl or
		/// Commit throws.
		/// </summary>
		public void Save(IUser owner, ITopicEventItemCollection items, IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(items, "items");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						SaveTopicEventItemsImpl(owner, items, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Returns the owner's categories matching the filter. Unlike most readers here, it has no
		/// PersistenceException catch, so every failure is logged and wrapped.
		/// </summary>
		public ICategoryCollection LoadCategories(IUser owner, IDataFilter filter) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(filter, "filter");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					return LoadCategoriesImpl(owner, filter, transaction);
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Returns the owner's rules matching the filter; as with LoadCategories, every failure is
		/// logged and wrapped.
		/// </summary>
		public IRuleCollection LoadRules(IUser owner, IDataFilter filter) {
			Utility.EnsureNotNull(owner, "owner");
			Utility.EnsureNotNull(filter, "filter");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					return LoadRulesImpl(owner, filter, transaction);
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Refreshes every category in the collection in one read-only transaction; this method
		/// takes no filter.
		/// </summary>
		public void RefreshAllCategories(ICategoryCollection categories) {
			Utility.EnsureNotNull(categories, "categories");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshAllCategoriesImpl(categories, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Only the topic is checked for null here; filter is passed on without a check.
		/// </summary>
		public void RefreshTopic(ITopic topic, IDataFilter filter) {
			Utility.EnsureNotNull(topic, "topic");
			#region PRECONDITIONS
			// Returns early when the Partial bit is absent and Flags is not None. For example,
			// Flags = None or Flags = Partial continues, while Remote alone returns. Unlike the
			// other Refresh methods, Remote is not rejected with an exception.
			if ((topic.Flags & DataItemFlags.Partial) == DataItemFlags.None
				&& topic.Flags != DataItemFlags.None
				) {
				return;
			}
			#endregion PRECONDITIONS

			// Only a RichTopic has the event collections read below, so any other ITopic
			// implementation returns without a database call.
			RichTopic richTopic = topic as RichTopic;
			if (richTopic == null) {
				return;
			}
			// If either event collection already has entries, the topic counts as loaded and is
			// not read again; only when both are empty is RefreshTopicImpl called.
			if (richTopic.Events.Count > 0 || richTopic.DocumentEvents.Count > 0) {
				return;
			}

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshTopicImpl(richTopic, filter, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Refreshes the whole category collection against the filter inside one read-only
		/// transaction.
		/// </summary>
		public void Refresh(ICategoryCollection categories, IDataFilter filter) {
			Utility.EnsureNotNull(categories, "categories");
			Utility.EnsureNotNull(filter, "filter");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshCategoriesImpl(categories, filter, transaction);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Refreshes the topic collection in a read-only transaction, passing false as the Impl's
		/// last argument.
		/// </summary>
		public void Refresh(ITopicCollection topics, IDataFilter filter) {
			Utility.EnsureNotNull(topics, "topics");
			Utility.EnsureNotNull(filter, "filter");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshTopicsImpl(topics, filter, transaction, false);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Refreshes the topic event collection in a read-only transaction, passing false as the
		/// Impl's last argument.
		/// </summary>
		public void Refresh(ITopicEventCollection events, IDataFilter filter) {
			Utility.EnsureNotNull(events, "events");
			Utility.EnsureNotNull(filter, "filter");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshTopicEventsImpl(events, filter, transaction, false);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Refreshes the topic event item collection in a read-only transaction, passing false as
		/// the Impl's last argument.
		/// </summary>
		public void Refresh(ITopicEventItemCollection items, IDataFilter filter) {
			Utility.EnsureNotNull(items, "items");
			Utility.EnsureNotNull(filter, "filter");

			try {
				using (IPersistenceTransaction transaction = BeginReadonlyTransaction()) {
					RefreshTopicEventItemsImpl(items, filter, transaction, false);
				}
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion

		#region IRichTopicProvider

		/// <summary>
		/// Removes the given events from the topic in a new write transaction through the
		/// transaction-taking overload.
		/// </summary>
		public void DeleteTopicEvents(IRichTopic topic, ITopicEventCollection events) {
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(events, "events");

			try {
				DeleteTopicEvents(topic, events, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Owns and disposes the given transaction; DeleteTopicEventsImpl and Commit share one
		/// inner try, so a failure rolls back every deletion.
		/// </summary>
		public void DeleteTopicEvents(IRichTopic topic,
			ITopicEventCollection events,
			IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(events, "events");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						DeleteTopicEventsImpl(topic, events, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Overload for document events: it begins a write transaction and delegates just as the
		/// plain-event version does.
		/// </summary>
		public void DeleteTopicEvents(IRichTopic topic, ITopicDocumentEventCollection events) {
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(events, "events");

			try {
				DeleteTopicEvents(topic, events, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Uses DeleteTopicDocumentEventsImpl instead of DeleteTopicEventsImpl, with the same
		/// dispose, commit and rollback handling.
		/// </summary>
		public void DeleteTopicEvents(IRichTopic topic, ITopicDocumentEventCollection events, IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(topic, "topic");
			Utility.EnsureNotNull(events, "events");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						DeleteTopicDocumentEventsImpl(topic, events, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion

		#region ITopicProvider

		/// <summary>
		/// Deletes the category in a new write transaction through the transaction-taking overload.
		/// </summary>
		public void Delete(ICategory category) {
			Utility.EnsureNotNull(category, "category");

			try {
				Delete(category, BeginTransaction());
			}
			catch (PersistenceException) {
				throw;
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		/// <summary>
		/// Owns and disposes the given transaction, rolling back if DeleteCategoryImpl or Commit
		/// throws.
		/// </summary>
		public void Delete(ICategory category, IPersistenceTransaction transaction) {
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(transaction, "transaction");
			
			try {
				using (transaction) {
					try {
						DeleteCategoryImpl(category, transaction);
						transaction.Commit();
					}
					catch {
						transaction.Rollback();
						throw;
					}
				}
			}
			catch (Exception e) {
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
				throw CreatePersistenceException(e);
			}
		}

		#endregion
	}
}
