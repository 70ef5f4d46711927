/*
 * Handles e-mail messages by checking arguments and forwarding to the inherited Provider, mostly
 * with Context.CurrentUser. Loads aimed at one folder hold that folder's enumeration lock while
 * the provider reads. LoadFolderMessages always takes that lock, and Load takes it when its filter
 * is a top-level FolderId equality that GetSourceFolder resolves. DeleteAttachments deletes from
 * the store first and then removes the same attachments from each message in memory, and
 * Initialize registers the message property descriptors.
 */
namespace Velnelin.Providers.DataProviders
{
    using System;
    using System.Diagnostics;
    using Velnelin.Core;
    using Velnelin.Core.Search;


    public sealed class MessageDataProvider : DataProviderBase<IMessage, IMessageCollection>, IMessageDataProvider
    {        
        public MessageDataProvider() : base(new Guid("9a7d661d-993f-4be4-ab93-3f208a471bb4"), "MessageDataProvider", "E-mail data provider") 
        {
            SupportedKind = DataItemKind.Message;
        }

        public override void Save(IMessage item)
        {
            Utility.EnsureNotNull(item, "item");

            Provider.Save(Context.CurrentUser, item);
        }

        public override void Save(IMessageCollection items)
        {
            Utility.EnsureNotNull(items, "items");

            Provider.Save(Context.CurrentUser, items);
        }

        /// <summary>
        /// Flags are sent for the whole collection, with no user passed.
        /// </summary>
        public void UpdateFlags(IMessageCollection messages)
        {
            Utility.EnsureNotNull(messages, "messages");

            Provider.UpdateMessagesFlags(messages);
        }

        public override IMessageCollection Load(IDataFilter filter)
        {
            return Load(filter, null);
        }

        /// <summary>
        /// Filters that do not resolve to a folder load without any lock; otherwise the enumeration
        /// lock on that folder is held only for the provider call.
        /// </summary>
        public override IMessageCollection Load(IDataFilter filter, IMessageCollection collectionToUpdate)
        {
            Utility.EnsureNotNull(filter, "filter");

            IFolder folder = GetSourceFolder(filter as IQueryDataFilter);
            IMessageCollection messages = null;

            if (null == folder)
            {
                return Provider.Load(Context.CurrentUser, filter, collectionToUpdate);
            }

            using (new FolderMutex.ScopedEnumeration(folder.Mutex))
            {
                messages = Provider.Load(Context.CurrentUser, filter, collectionToUpdate);
            }

            return messages;
        }

        /// <summary>
        /// Returns a folder only for an IQueryDataFilter whose root expression is an equality with
        /// a property named "FolderId" on the left and an id string on the right, resolved through
        /// Utility.StringToId and FolderManager. Any other shape, such as an AND of several
        /// conditions, yields null.
        /// </summary>
        private IFolder GetSourceFolder(IQueryDataFilter filter)
        {
            if (null == filter || null == filter.Expression)
            {
                return null;
            }

            IExpressionNode node = filter.Expression;

            IEqualNode equalNode = node as IEqualNode;
            if (null == equalNode)
            {
                return null;
            }

            // Both sides are cast directly, so the root equality must compare a property node on
            // the left with a value node holding a string on the right.
            string left = ((IPropertyNode)equalNode.Left).Property;
            if (left != "FolderId")
            {
                return null;
            }

            string id = (string)((IValueNode)equalNode.Right).Value;
            // If GetFolder returns null, Load takes the unlocked path.
            return FolderManager.Instance.GetFolder(Utility.StringToId(id));
        }

        public IMessageCollection LoadFolderMessages(IFolder folder, bool loadContents)
        {
            Utility.EnsureNotNull(folder, "folder");

            IMessageCollection messages = null;
            using (new FolderMutex.ScopedEnumeration(folder.Mutex))
            {
                messages = Provider.LoadFolderMessages(Context.CurrentUser, folder, loadContents);
            }

            return messages;
        }

        public IMessageCollection Search(ISearch search)
        {
            Utility.EnsureNotNull(search, "search");

            return Provider.SearchMessages(Context.CurrentUser, search);
        }

        public override void Delete(IMessage item)
        {
            Utility.EnsureNotNull(item, "item");

            Provider.Delete(Context.CurrentUser, item);
        }

        public override void Refresh(IMessage item, IDataFilter filter)
        {
            Utility.EnsureNotNull(item, "item");
            Utility.EnsureNotNull(filter, "filter");

            Provider.Refresh(item, filter);
        }

        public IStringCollection GetNonExistingMessages(string accountId, IStringCollection protocolSpecificMessageIds)
        {
            Utility.EnsureNotNull(accountId, "accountId");
            Utility.EnsureNotNull(protocolSpecificMessageIds, "protocolSpecificMessageIds");

            // Debug builds assert on an empty set; release builds return a new empty collection
            // without calling the provider.
            Debug.Assert(!protocolSpecificMessageIds.Empty);
            if (protocolSpecificMessageIds.Empty)
            {
                return new StringCollection();
            }

            return Provider.GetNonExistingMessages(accountId, protocolSpecificMessageIds);
        }

        public void Load(IMessageAttachment messageAttachment)
        {
            Utility.EnsureNotNull(messageAttachment, "messageAttachment");

            Provider.Load(messageAttachment);
        }

        public IMessageAttachment LoadAttachment(IMessage message, string attachmentContentId, bool loadAttachmentData)
        {
            Utility.EnsureNotNull(message, "message");
            Utility.EnsureNotNull(attachmentContentId, "attachmentContentId");

            return Provider.LoadAttachment(Context.CurrentUser, message, attachmentContentId, loadAttachmentData);
        }

        /// <summary>
        /// No argument check is needed here, since a Guid cannot be null.
        /// </summary>
        public IMessage LoadMessage(Guid dataId)
        {
            return Provider.LoadMessage(dataId);
        }

		/// <summary>
		/// The store delete runs first, and each message's in-memory Attachments change only after
		/// it returns, so a failed delete leaves them untouched.
		/// </summary>
		public void DeleteAttachments(IMessageAttachmentsCollection messagesAttachments)
		{
			Utility.EnsureNotNull(messagesAttachments, "messagesAttachments");

			Provider.DeleteMessageAttachments(messagesAttachments);
			
			foreach (IMessageAttachments messageAttachments in messagesAttachments)
			{
				IMessage message = messageAttachments.Message;
				// Each listed attachment is removed from the Attachments of the message it is
				// grouped with.
				foreach(IMessageAttachment att in messageAttachments.Attachments)
				{
					message.Attachments.Remove(att);
				}

			}
		}

        protected override void Initialize()
        {
            base.Initialize();

            IPropertyDescriptorCollection oDescriptors = this.Descriptors;

            oDescriptors.Add(this.NewDescriptor("Sent", typeof(DateTime)));
            oDescriptors.Add(this.NewDescriptor("Received", typeof(DateTime)));
            // Descriptors created with false as the third argument are FirstSaved and every
            // message.* entry; the rest use the two-argument form.
            oDescriptors.Add(this.NewDescriptor("FirstSaved", typeof(DateTime), false));
            oDescriptors.Add(this.NewDescriptor("From", typeof(string)));
            oDescriptors.Add(this.NewDescriptor("Sender", typeof(string)));
            oDescriptors.Add(this.NewDescriptor("To", typeof(IMessageRecipient)));
            oDescriptors.Add(this.NewDescriptor("Cc", typeof(IMessageRecipientCollection)));
            oDescriptors.Add(this.NewDescriptor("Bcc", typeof(IMessageRecipientCollection)));
            oDescriptors.Add(this.NewDescriptor("Subject", typeof(string)));
            oDescriptors.Add(this.NewDescriptor("message.contents", typeof(MessageContentsProperty),false));
            oDescriptors.Add(this.NewDescriptor("message.flags", typeof(MessageFlags), false));
            oDescriptors.Add(this.NewDescriptor("message.dirty.flags", typeof(MessageDirtyFlags), false));
            oDescriptors.Add(this.NewDescriptor("message.headers", typeof(MessageHeadersProperty), false));
            oDescriptors.Add(this.NewDescriptor("message.attachments", typeof(MessageAttachmentsProperty), false));

            //a message can be owned with other data item, for example folder.
            oDescriptors.Add(this.NewDescriptor("message.owners", typeof(MessageOwnersProperty), false));
            oDescriptors.Add(this.NewDescriptor("message.account.id", typeof(string), false));
            oDescriptors.Add(this.NewDescriptor("message.protocol.id", typeof(string), false));
            oDescriptors.Add(this.NewDescriptor("message.correlation.id", typeof(string), false));
            oDescriptors.Add(this.NewDescriptor("message.inresponseto.id", typeof(string), false));
            oDescriptors.Add(this.NewDescriptor("message.id", typeof(string), false));
        }
    }
}
