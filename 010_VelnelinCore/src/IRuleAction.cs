/*
 * Provides a base for rule actions that act only on messages, and an action that keeps a target
 * folder for copying. MessageActionBase registers the message content type and checks the content
 * and context before handing them to OnExecute in the subclass. MessageActionCopyToFolder holds
 * its folder as rule state and uses it to fill in its description. It reports itself valid only
 * once a folder is set.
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

        protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
        {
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
        }

        public override void Serialize(IProperty state)
        {
        }
    }
}
