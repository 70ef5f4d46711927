using System;

namespace Velnelin.Core
{
    public class MessageActionTeachNotSpam : MessageActionBase
    {
        /// <summary>
        /// The Guid is fixed in code, so every instance of this action carries the same id.
        /// </summary>
        public MessageActionTeachNotSpam() : base(new Guid("5b0e7c2a-9d41-4f86-b3a7-1c6e2f8d4a95"), "MessageActionTeachNotSpam", "mark message as not spam (teach spam filter)")
        {
        }

        protected override IRuleAction CreateConcretePrototype()
        {
            return new MessageActionTeachNotSpam();
        }

        protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
        {
            // Content that is not an IMessage is rejected before the cast, so message is never
            // null below.
            Utility.EnsureConvertible<IMessage>(content, "content");
            IMessage message = content as IMessage;
            // The Spam flag is cleared before teaching, so the classifier receives a message that is
            // no longer flagged.
            message.MessageFlags &= ~MessageFlags.Spam;
            IClassificationManager classifier = ClassificationManager.Instance;
            classifier.TeachNonSpam(message);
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
