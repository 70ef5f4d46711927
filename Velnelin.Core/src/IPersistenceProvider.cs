/*
 * Declares one storage contract covering users, messages, attachments, documents, folders, links,
 * contacts, keyed property sets, categories, topics, rules, saved searches, classifier word
 * probabilities, training counters, phishing entries and store identity. Saves and loads mostly
 * take an IUser owner, while refresh calls never do. Many members repeat IMessageDataProvider,
 * IFolderDataProvider and IContentDataProvider signatures with that owner added.
 */
namespace Velnelin.Core
{
    using System;
    using Velnelin.Core.Contacts;
    using Velnelin.Core.Search;
    using Classifier.Bayesian;

    /// <summary>
    /// Provides persistence for the <see cref="Velnelin.Core"/> set of objects.
    /// </summary>
    public interface IPersistenceProvider : IPlugin
    {
        /// <summary>
        /// User calls take no owner; LoadUser finds a user from a login name and password, and the
        /// IUser it returns is the type the owner parameters elsewhere expect.
        /// </summary>
        void Save(IUser user);
        IUser LoadUser(string loginName, string password);
        IUserCollection LoadUsers();

        void Save(IUser owner, IMessage message);
        void Save(IUser owner, IMessageCollection messages);
        /// <summary>
        /// Takes a filter plus an existing collection to update, the same shape as
        /// IDataProvider.Load; documents, folders, links and contacts repeat it with their own
        /// collection types.
        /// </summary>
        IMessageCollection Load(IUser owner, IDataFilter filter, IMessageCollection collectionToUpdate);
        /// <summary>
        /// Same as IMessageDataProvider.LoadFolderMessages with an owner added, including its
        /// loadContents flag.
        /// </summary>
        IMessageCollection LoadFolderMessages(IUser owner, IFolder folder, bool loadContents);
        void Delete(IUser owner, IMessage message);
        void PurgeJunkFolder(IUser owner);
        void Refresh(IMessage message, IDataFilter filter);

        /// <summary>
        /// The account id is a string here although IMessage.AccountId is a Guid, so callers must
        /// convert it; the ids are protocol-specific, such as the POP3 UIDL.
        /// </summary>
        IStringCollection GetNonExistingMessages(string accountId, IStringCollection protocolSpecificMessageIds);
        /// <summary>
        /// Load takes an attachment alone, while LoadAttachment looks one up in a message by
        /// content id with a flag for its data.
        /// </summary>
        void Load(IMessageAttachment messageAttachment);
        IMessageAttachment LoadAttachment(IUser owner, IMessage message, string attachmentContentId, bool loadAttachmentData);
        /// <summary>
        /// LoadMessage fetches by Guid with no owner; SearchMessages is the owner-scoped form of
        /// IMessageDataProvider.Search.
        /// </summary>
        IMessage LoadMessage(Guid dataId);
        IMessageCollection SearchMessages(IUser owner, ISearch search);
        void DeleteMessageAttachments(IMessageAttachmentsCollection messagesAttachments);
        void UpdateMessagesFlags(IMessageCollection messages);

        /// <summary>
        /// Documents, folders, links and contacts share one pattern: owner-scoped Save of one item
        /// or a collection, Load, owner-scoped Delete, and Refresh of one item by filter.
        /// </summary>
        void Save(IUser owner, IDocument document);
        void Save(IUser owner, IDocumentCollection documents);
        IDocumentCollection Load(IUser owner, IDataFilter filter, IDocumentCollection collectionToUpdate);
        void Delete(IUser owner, IDocument document);
        void Refresh(IDocument document, IDataFilter filter);

        void Save(IUser owner, IFolder folder);
        void Save(IUser owner, IFolderCollection folders);
        IFolderCollection Load(IUser owner, IDataFilter filter, IFolderCollection collectionToUpdate);
        /// <summary>
        /// Moves either a folder or one data item between folders, as IFolderDataProvider.Move
        /// does, with an owner added.
        /// </summary>
        void Move(IUser owner, IFolder folder, IFolder target);
        void Move(IUser owner, IFolder source, IFolder target, IDataItem dataItem);
        void Delete(IUser owner, IFolder folder);
        void Refresh(IFolder folder, IDataFilter filter);
        /// <summary>
        /// Unlike the other folder calls, takes neither owner nor filter and works on a whole
        /// collection.
        /// </summary>
        void RefreshMetadata(IFolderCollection folders);

        void Save(IUser owner, IDataLink link);
        void Save(IUser owner, IDataLinkCollection links);
        IDataLinkCollection Load(IUser owner, IDataFilter filter, IDataLinkCollection collectionToUpdate);
        void Delete(IUser owner, IDataLink link);
        void Refresh(IDataLink link, IDataFilter filter);

        void Save(IUser owner, IContact contact);
        void Save(IUser owner, IContactCollection contacts);
        IContactCollection Load(IUser owner, IDataFilter filter, IContactCollection collectionToUpdate);
        void Delete(IUser owner, IContact contact);
        void Refresh(IContact contact, IDataFilter filter);

        /// <summary>
        /// Keeps a bare IPropertyCollection per owner under a string key; that type is what
        /// IPropertySerializable.Serialize returns and Deserialize accepts.
        /// </summary>
        void Save(IUser owner, string key, IPropertyCollection data);
        IPropertyCollection Load(IUser owner, string key);

        /// <summary>
        /// The kind and id pair matches IDataItem.DataKind and DataId, so an item can be deleted
        /// from those two values without being loaded.
        /// </summary>
        void DeleteById(IUser owner, DataItemKind itemDataKind, Guid itemDataId);
        void __DeleteAllCategoryStuff(TopicStuff what);
        /// <summary>
        /// Category, topic, event and rule calls mirror IContentDataProvider: saves and loads gain
        /// an owner, while refresh, event delete, category and topic delete and move do not.
        /// </summary>
        void Save(IUser owner, ICategoryCollection categories);
        void Save(IUser owner, ITopicCollection topics);
        void Save(IUser owner, ITopicEventCollection events);
        void Save(IUser owner, ITopicEventItemCollection items);
        void Save(IUser owner, IRuleCollection rules);
        ICategoryCollection LoadCategories(IUser owner, IDataFilter filter);
        IRuleCollection LoadRules(IUser owner, IDataFilter filter);

        void RefreshAllCategories(ICategoryCollection categories);
        void RefreshTopic(ITopic topic, IDataFilter filter);
        void Refresh(ICategoryCollection categories, IDataFilter filter);
        void Refresh(ITopicCollection topics, IDataFilter filter);
        void Refresh(ITopicEventCollection events, IDataFilter filter);
        void Refresh(ITopicEventItemCollection items, IDataFilter filter);

        void DeleteTopicEvents(IRichTopic topic, ITopicEventCollection events);
        void DeleteTopicEvents(IRichTopic topic, ITopicDocumentEventCollection events);
        void Delete(ICategory category);
        void Delete(ITopic topic);
        void Move(ITopic topic, ICategory targetCategory);

        void CompactAndRepairDatabase();
        /// <summary>
        /// Owner-scoped form of IContentDataProvider.GetItemCounts; the container holds read and
        /// unread counts keyed by Guid.
        /// </summary>
        IItemCountContainer GetContentItemCounts(IUser owner);

        /// <summary>
        /// Saved searches load and save per owner but are deleted by search alone;
        /// SearchTopicEvents returns topics, as IContentDataProvider.Search does.
        /// </summary>
        ISearchCollection LoadSearches(IUser owner);
        void Save(IUser owner, ISearch search);
        void Delete(ISearch search);
        ITopicCollection SearchTopicEvents(IUser owner, ISearch search);

        /// <summary>
        /// Load the word probabilities for a category.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="category"></param>
        /// <param name="wordProbabilities"></param>
        void LoadCategoryWordProbabilites(IUser owner, string category, System.Collections.Generic.IDictionary<string, WordProbability> wordProbabilities);

        /// <summary>
        /// Updates the word probabilities for a category.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="category"></param>
        /// <param name="wordProbabilities"></param>
        void SaveCategoryWordProbabilities(IUser owner, string category, System.Collections.Generic.IDictionary<string, WordProbability> wordProbabilities);

        /// <summary>
        /// Clears the word probabilities for all categories. 
        /// </summary>
        /// <param name="owner"></param>
        void ClearClassificationKnowledgeBase(IUser owner);

        /// <summary>
        /// The four counters go in the same order for load and update: spam, non-spam, phish,
        /// non-phish; unlike the word probability calls, no owner is given.
        /// </summary>
        void LoadTrainingCounters(out int spamTrainings, out int nonSpamTrainings, out int phishTrainings, out int nonPhishTrainings);
        void UpdateTrainingCounters(int spamTrainings, int nonSpamTrainings, int phishTrainings, int nonPhishTrainings);

        /// <summary>
        /// Updates the user's phishing experience with new phishing entries.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="entries"></param>
        /// <returns></returns>
        IPhishingEntryCollection GetNewPhishingEntries(IUser owner, IPhishingEntryCollection entries);




        /// <summary>
        /// Loads the persitence identity for a message store. 
        /// </summary>
        /// <param name="id">The identification number for the persistence store</param>
        /// <param name="dbVersion">The database version that should be used when operating on the database.</param>
        void LoadIdentity(out Guid id, out int dbVersion);

        /// <summary>
        /// Updates the identity for a given database store.
        /// </summary>
        /// <param name="id">The new identification</param>
        /// <param name="dbVersion">The new database version</param>
        void UpdateIdentity(Guid id, int dbVersion);
    }
}
