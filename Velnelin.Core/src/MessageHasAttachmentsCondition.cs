/*
 * Rule condition that holds when a message has at least one attachment. It keeps no settings, so
 * its byte callback state is never used and saving and loading do nothing.
 */
using System;

namespace Velnelin.Core
{
	public sealed class MessageHasAttachmentsCondition : MessageAttachmentConditionBase<byte>
	{
		public MessageHasAttachmentsCondition()
			: base(new Guid("5c8102b1-fbbe-406b-9225-0f8df770476c"),
				"MessageHasAttachmentsCondition",
				"message has | one or more | attachments")
		{
			SetCallback(OnEvaluate, default(byte));
		}

		protected override IRuleCondition CreateConcretePrototype()
		{
			return new MessageHasAttachmentsCondition();
		}

		#region ISupportVelnelinPersist Members

		public override void Deserialize(IProperty state)
		{
		}

		public override void Serialize(IProperty state)
		{
		}

		#endregion

		private bool OnEvaluate(MessageAttachmentConditionBase<byte> sender,
			IMessage message,
			IMessageAttachmentCollection attachments,
			IRuleDrivenContentProcessorContext context,
			byte callbackState)
		{
			// A null collection, which the base passes when there is no attachments property,
			// counts the same as an empty one.
			return !(attachments == null || attachments.Empty);
		}
	}
}
