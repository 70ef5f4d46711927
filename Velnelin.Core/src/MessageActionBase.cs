/*
 * Provides a base for rule actions that act only on messages, and an action that puts a copy of
 * the message in a target folder. MessageActionBase registers the message content type and checks
 * the content and context before handing them to OnExecute in the subclass.
 * MessageActionCopyToFolder holds its folder as rule state, stores it as a "folder-id" string and
 * uses it to fill in its description. It reports itself valid only once a folder is set.
 */
using System;

namespace Velnelin.Core
{
    public abstract class MessageActionBase : RuleActionBase
    {
        protected abstract void OnExecute(IContent content, IRuleDrivenContentProcessorContext context);

        protected MessageActionBase(Guid id, string name)
            : this(id, name, null)
        {
        }
        protected MessageActionBase(Guid id, string name, string description)
            : base(id, name, description)
        {
            AddSupportedContentType(VelnelinContentTypes.Message);
        }

        /// <summary>
        /// Throws if content is null or not convertible to IMessage, or if context is null;
        /// OnExecute runs only after all three checks pass.
        /// </summary>
        public override void Execute(IContent content, IRuleDrivenContentProcessorContext context)
        {
            Utility.EnsureNotNull(content, "content");
            Utility.EnsureConvertible < IMessage > (content, "content");
            Utility.EnsureNotNull(context, "context");
            OnExecute(content, context);
        }
    }
    public class MessageActionCopyToFolder : MessageActionBase, IStatefulRulePart
    {
        private IFolder folder_;
        public MessageActionCopyToFolder()
            : base(new Guid("76db3f0d-e7c3-4d07-baba-5ab3bb6701e4"), "MessageActionCopyToFolder", "move a copy to | the specified folder |")
        {
        }

        protected override IRuleAction CreateConcretePrototype()
        {
            return new MessageActionCopyToFolder();
        }

        /// <summary>
        /// Builds a new message with the headers, contents, attachments, flags and colour of the
        /// message and files it in the target folder; with no target folder it does nothing.
        /// </summary>
        protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
        {
            if (folder_ == null)
            {
                return;
            }
            Utility.EnsureConvertible<IMessage>(content, "content");
            IMessage message = content as IMessage;
            Message source = message as Message;

            Message copy = new Message();
            copy.AccountId = message.AccountId;
            if (source == null || source.HasSubject)
                copy.Subject = message.Subject;
            if (source == null || source.HasFrom)
                copy.From = CopyRecipient(message.From);
            if (source == null || source.HasSender)
                copy.Sender = CopyRecipient(message.Sender);
            if (source == null || source.HasTo)
                CopyRecipients(message.To, copy.To);
            if (source == null || source.HasCc)
                CopyRecipients(message.Cc, copy.Cc);
            if (source == null || source.HasBcc)
                CopyRecipients(message.Bcc, copy.Bcc);
            if (source == null || source.HasDateSent)
                copy.DateSent = message.DateSent;
            if (source == null || source.HasDateReceived)
                copy.DateReceived = message.DateReceived;
            if (source == null || source.HasInResponseTo)
                copy.InResponseTo = message.InResponseTo;
            if (source == null || source.PropertyExists("message.id"))
                copy.MessageId = message.MessageId;
            if (source == null || source.PropertyExists("message.correlation.id"))
                copy.CorrelationId = message.CorrelationId;
            if (source == null || source.PropertyExists("message.protocol.id"))
                copy.UIDL = message.UIDL;
            copy.Color = message.Color;
            copy.MessageFlags = message.MessageFlags;
            if (source == null || source.HasContents)
            {
                foreach (IMessageContent part in message.Contents)
                {
                    copy.Contents.Add(new MessageContent(part.ContentType, part.Data));
                }
            }
            if (source == null || source.HasAttachments)
            {
                foreach (IMessageAttachment attachment in message.Attachments)
                {
                    if (!attachment.IsLoaded)
                    {
                        MessageProvider.Load(attachment);
                    }
                    copy.Attachments.Add(new MessageAttachment(attachment.MimeType, attachment.FileName,
                        attachment.Size, attachment.Data, attachment.ContentDisposition, attachment.ContentId));
                }
            }

            // A new message moved in from no folder is saved and filed in the target.
            if (folderProvider_ == null)
            {
                folderProvider_ = FolderManager.Instance.Provider;
            }
            folderProvider_.Move(null, folder_, copy);
        }

        private static IMessageRecipient CopyRecipient(IMessageRecipient recipient)
        {
            return (recipient == null) ? null : new MessageRecipient(recipient.EmailAddress, recipient.Name);
        }

        private static void CopyRecipients(IMessageRecipientCollection from, IMessageRecipientCollection to)
        {
            foreach (IMessageRecipient recipient in from)
            {
                to.Add(CopyRecipient(recipient));
            }
        }

        private IMessageDataProvider MessageProvider
        {
            get
            {
                if (messageProvider_ == null)
                {
                    messageProvider_ = Velnelin.Core.Configuration.ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>();
                }
                return messageProvider_;
            }
        }

        public object State
        {
            get
            {
                return folder_;
            }
            // A value that is not an IFolder, including null, is ignored, and the current folder
            // is kept.
            set
            {
                IFolder v = value as IFolder;
                if (v != null)
                {
                    folder_ = v;
                }
            }
        }

        /// <summary>
        /// Replaces the first text between a pair of '|' marks, marks included, with "folder" and
        /// the folder's name. With the default description and a folder named Inbox, "move a copy
        /// to | the specified folder |" becomes "move a copy to folder Inbox". With no folder, or
        /// with fewer than two marks, the description comes back unchanged.
        /// </summary>
        public string GetStatefulDescription(string currentDescription)
        {
            string desc = currentDescription;
            if (folder_ == null)
            {
                return desc;
            }
            int i1 = desc.IndexOf('|');
            if (i1 == -1)
            {
                return desc;
            }
            int i2 = desc.IndexOf('|', i1 + 1);
            if (i2 == -1)
            {
                return desc;
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(desc, 0, i1);
            builder.AppendFormat("folder {0}", folder_.Name);
            builder.Append(desc.Substring(i2 + 1));
            return builder.ToString();
        }

        public virtual bool ValidateState()
        {
            return folder_ != null;
        }

        public override void Deserialize(IProperty state)
        {
            // The "folder-id" entry Serialize writes; an empty id leaves the target as it was.
            string idString = (string)(state.Values[0] as IProperty).Values[0];
            if (idString != null && idString.Length > 0)
            {
                folder_ = FolderManager.Instance.GetFolder(Utility.StringToId(idString));
            }
        }

        public override void Serialize(IProperty state)
        {
            state.Values.Add(new Property("folder-id", folder_ != null ? Utility.IdToString(folder_.DataId) : string.Empty));
        }

        private IFolderDataProvider folderProvider_;
        private IMessageDataProvider messageProvider_;
    }
}
