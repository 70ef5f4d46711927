/*
 * Extends the persistence provider with writes that each take an explicit transaction. A caller
 * gets one from BeginTransaction and passes it to every Save, Delete, Move, purge or clear call,
 * so changes to users, messages, documents, folders, links, contacts, topics, rules, searches and
 * classifier data can share one transaction. Most calls also take the owning user.
 */
namespace Velnelin.Core {
	using System;
	using System.Collections.Generic;

	using Velnelin.Core.Messages;
	using Velnelin.Core.Topics;
	using Velnelin.Core.Contacts;
	using Velnelin.Core.Search;

	public interface ITransactionalPersistenceProvider : IPersistenceProvider
	{
		/// <summary>
		/// Produces the transaction object that every other member here takes as its last argument.
		/// </summary>
		IPersistenceTransaction BeginTransaction();
		
		/// <summary>
		/// Here the user is the item being saved, not the owner of other data.
		/// </summary>
		void Save(IUser user, IPersistenceTransaction transaction);
		
		/// <summary>
		/// Messages, documents, folders, links and contacts each have single-item and collection
		/// Save overloads, and the compiler picks between them by the argument's static type.
		/// </summary>
		void Save(IUser owner, IMessage message, IPersistenceTransaction transaction);
		void Save(IUser owner, IMessageCollection messages, IPersistenceTransaction transaction);
		void Delete(IUser owner, IMessage message, IPersistenceTransaction transaction);
		void PurgeJunkFolder(IUser owner, IPersistenceTransaction transaction);
		/// <summary>
		/// This call and the next act on message data without an owner argument.
		/// </summary>
		void DeleteMessageAttachments(IMessageAttachmentsCollection messagesAttachments, IPersistenceTransaction transaction);
		void UpdateMessagesFlags(IMessageCollection messages, IPersistenceTransaction transaction);

		void Save(IUser owner, IDocument document, IPersistenceTransaction transaction);				
		void Save(IUser owner, IDocumentCollection documents, IPersistenceTransaction transaction);
		void Delete(IUser owner, IDocument document, IPersistenceTransaction transaction);

		void Save(IUser owner, IFolder folder, IPersistenceTransaction transaction);
		void Save(IUser owner, IFolderCollection folders, IPersistenceTransaction transaction);
		/// <summary>
		/// The first Move relocates a folder under a target folder, and the second moves one data
		/// item from a source folder to a target folder.
		/// </summary>
		void Move(IUser owner, IFolder folder, IFolder target, IPersistenceTransaction transaction);
		void Move(IUser owner, IFolder source, IFolder target, IDataItem dataItem, IPersistenceTransaction transaction);
		void Delete(IUser owner, IFolder folder, IPersistenceTransaction transaction);

		void Save(IUser owner, IDataLink link, IPersistenceTransaction transaction);
		void Save(IUser owner, IDataLinkCollection links, IPersistenceTransaction transaction);
		void Delete(IUser owner, IDataLink link, IPersistenceTransaction transaction);

		void Save(IUser owner, IContact contact, IPersistenceTransaction transaction);
		void Save(IUser owner, IContactCollection contacts, IPersistenceTransaction transaction);
		void Delete(IUser owner, IContact contact, IPersistenceTransaction transaction);

		/// <summary>
		/// Stores a property collection under a string key for the owner, matching the key-based
		/// Save of IUserDefinedDataProvider.
		/// </summary>
		void Save(IUser owner, string key, IPropertyCollection data, IPersistenceTransaction transaction);
		/// <summary>
		/// Deletes an item by its kind and id, so the caller needs only identifiers rather than a
		/// loaded item.
		/// </summary>
		void DeleteById(IUser owner, DataItemKind itemDataKind, Guid itemDataId, IPersistenceTransaction transaction);

		void Save(IUser owner, ICategoryCollection categories, IPersistenceTransaction transaction);

		void Save(IUser owner, ITopicCollection topics, IPersistenceTransaction transaction);
		void Save(IUser owner, ITopicEventCollection events, IPersistenceTransaction transaction);
		void Save(IUser owner, ITopicEventItemCollection items, IPersistenceTransaction transaction);
		void Save(IUser owner, IRuleCollection rules, IPersistenceTransaction transaction);
		/// <summary>
		/// One overload removes topic events and the other removes document events from a rich
		/// topic.
		/// </summary>
		void DeleteTopicEvents(IRichTopic topic, ITopicEventCollection events, IPersistenceTransaction transaction);
		void DeleteTopicEvents(IRichTopic topic, ITopicDocumentEventCollection events, IPersistenceTransaction transaction);
		/// <summary>
		/// This call and the next three, like the search Delete below, take no owner.
		/// </summary>
		void Delete(ICategory category, IPersistenceTransaction transaction);
		void Delete(ITopic topic, IPersistenceTransaction transaction);
		void Move(ITopic topic, ICategory targetCategory, IPersistenceTransaction transaction);

		void Save(IUser owner, ISearch search, IPersistenceTransaction transaction);
		void Delete(ISearch search, IPersistenceTransaction transaction);

		/// <summary>
		/// Writes one category's map from word to Classifier.Bayesian.WordProbability for the
		/// owner.
		/// </summary>
		void SaveCategoryWordProbabilities(IUser owner, string category, IDictionary<string, Classifier.Bayesian.WordProbability> wordProbabilities, IPersistenceTransaction transaction);
		void ClearClassificationKnowledgeBase(IUser owner, IPersistenceTransaction transaction);
	}
}
