/*
 * Content processor for the inbound persister stage that stores message content. New messages are
 * moved into a folder, existing ones are saved again, and attachment data is then dropped from
 * memory. Moves go through the folder provider captured in Initialize and saves go through the
 * message data provider plugin. The default target folder is the inbox, which is looked up once
 * and cached.
 */
using System;
using Velnelin.Core.Configuration;

namespace Velnelin.Core
{
    public sealed class MessagePersistenceProcessor :
        ContentProcessorBase
    {
        public MessagePersistenceProcessor()
            :
            base(
                new Guid("{a2a55d0c-9178-4f61-96f9-49f6eb134489}"),
                "MessagePersistenceProcessor",
                "")
        {
        }

        /// <summary>
        /// The folder provider is captured once here, and Process relies on it, so Initialize must
        /// run first. A missing provider fails at initialization instead of at the first message.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            provider_ = FolderManager.Instance.Provider;
            if (provider_ == null)
            {
                throw new System.InvalidOperationException();
            }
        }

        public override ProcessingStage SupportedStages
        {
            get
            {
                return ProcessingStage.InboundContentPersister;
            }
        }

        public override bool Supports(IContentType contentType)
        {
            return contentType.Type == VelnelinContentTypes.Message.Type;
        }

        public override void Process(IContent content, IContentProcessorContext context)
        {
            Utility.EnsureNotNull(content, "content");
            Utility.EnsureNotNull(context, "context");

            // Message should already be added / created 
            String type = content.ContentType.Type;
            Message message = content.Content as Message;
            // Content that is not a Message object, or whose Type string differs, is rejected with
            // InvalidOperationException.
            if (   type != VelnelinContentTypes.Message.Type
                || message == null)
            {
                throw new System.InvalidOperationException();
            }

            IFolder preferredFolder = null;

            // Do the magical adding to a folder
            if (message.IsNew)
            {
                // Target folder order: a folder placed in the context state under
                // "PreferredPersistenceFolder" wins; otherwise the inbox is used.
                preferredFolder = InboxFolder;
                IFolder preferred =
                    context.State.Get<IFolder>("PreferredPersistenceFolder");
                if (preferred != null)
                {
                    preferredFolder = preferred;
                }

                IFolder original = null;
                IMessageOwnerCollection owners = message.OwnerFolders;
                // The first owner folder is the source of the move, and a message with no owner
                // folder is moved from null. Only owners[0] is used, even when the message has
                // several owners.
                if (owners.Empty == false)
                {
                    original = owners[0];
                }
                provider_.Move(original, preferredFolder, message);
            }
            else
            {
                // existing messages may have been tagged or somehow modified
                MessageProvider.Save(message);
            }

            // Free up memory, realize this is read-only. But, if this data ever gets updated, the file will be saved again
            foreach (IMessageAttachment attach in message.Attachments)
            {
                attach.Data = null;
            }
        }

        private IMessageDataProvider MessageProvider
        {
            get
            {
                // The message data provider is fetched from the plugin context on first save and
                // kept for later calls.
                if (messageProvider_ == null)
                {
                    messageProvider_ = ConfigurationManager.Instance.
                        PluginContext.
                        GetPlugin<IMessageDataProvider>();
                }
                return messageProvider_;
            }
        }
        private IMessageDataProvider messageProvider_;

        // Cache so we don't have to be continually looking up inbox
        private IFolder InboxFolder
        {
            get
            {
                if (inbox_ == null)
                {
                    lock (guard_)
                    {
                        if (inbox_ == null)
                        {
                            // Looked up inside guard_. If FolderManager supplies no inbox, this
                            // throws, and because inbox_ stays null the lookup is tried again for
                            // the next message.
                            IFolder createdInbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
                            if (createdInbox == null)
                            {
                                throw new System.InvalidOperationException();
                            }

                            System.Threading.Thread.MemoryBarrier();
                            inbox_ = createdInbox;
                        }
                    }
                }
                return inbox_;
            }
        }
        private object guard_ = new object();
        private IFolder inbox_;

        private IFolderDataProvider provider_;
    }
}
