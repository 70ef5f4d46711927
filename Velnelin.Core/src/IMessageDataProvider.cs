/*
 * Typed message provider adding single-message, folder and attachment loads, search, attachment
 * deletion, flag updates and a check against protocol-specific ids.
 */
namespace Velnelin.Core
{
    using System;

    /// <summary>
    /// Provides access to messages.
    /// </summary>
    public interface IMessageDataProvider : ITypedDataProvider<IMessage, IMessageCollection>
    {
        IStringCollection GetNonExistingMessages(string accountId, IStringCollection protocolSpecificMessageIds);

        void Load(IMessageAttachment messageAttachment);

        IMessage LoadMessage(Guid dataId);

        IMessageCollection Search(Core.Search.ISearch search);

        IMessageCollection LoadFolderMessages(IFolder folder, bool loadContents);

        void DeleteAttachments(IMessageAttachmentsCollection messagesAttachments);

        void UpdateFlags(IMessageCollection messages);

        /// <summary>
        /// The bool selects loading of attachment data; IMessageAttachment.IsLoaded reports whether
        /// an attachment's data is present.
        /// </summary>
        IMessageAttachment LoadAttachment(IMessage message, string attachmentContentId, bool loadAttachmentData);
    }
}
