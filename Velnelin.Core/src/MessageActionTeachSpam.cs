using System;

namespace Velnelin.Core
{
    public class MessageActionTeachSpam : MessageActionBase
    {
        /// <summary>
        /// The Guid is fixed in code, so every instance of this action carries the same id.
        /// </summary>
        public MessageActionTeachSpam() : base(new Guid("d75515d9-e4f4-4536-a43f-64e5f1f734c3"), "MessageActionTeachSpam", "mark message as spam (teach spam filter)")
        {
        }

        protected override IRuleAction CreateConcretePrototype()
        {
            return new MessageActionTeachSpam();
        }

        protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
        {
            // Content that is not an IMessage is rejected before the cast, so message is never
            // null below.
            Utility.EnsureConvertible<IMessage>(content, "content");
            IMessage message = content as IMessage;
            // The Spam flag is set before teaching, so the classifier receives a message that is
            // already flagged.
            message.MessageFlags |= MessageFlags.Spam;
            IClassificationManager classifier = ClassificationManager.Instance;
            classifier.TeachSpam(message);
        }

        #region ISerializable Members
        /// <summary>
        /// The action has no settings, so both serialization methods read and write nothing.
        /// </summary>
        public override void Deserialize(IProperty state)
        {
        }
    
        public override void Serialize(IProperty state)
        {
        }
        #endregion
    }
}
