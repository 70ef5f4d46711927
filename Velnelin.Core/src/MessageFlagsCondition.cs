/*
 * A rule condition that matches messages carrying all of a chosen set of flags; the flags are
 * stored as their enum text in a nested property.
 */
namespace Velnelin.Core
{
	public sealed class MessageFlagsCondition : MessageConditionBase<byte>
	{
		#region Ctors/Dtor

		public MessageFlagsCondition()
			: base(new System.Guid("3124eb83-49aa-4d1a-9b3d-f7297bfde774"), "MessageFlagsCondition")
		{
			flags_ = MessageFlags.None;
		}

		public MessageFlagsCondition(MessageFlags flags)
			: this()
		{
			flags_ = flags;
		}

		#endregion

		#region RuleConditionBase Overrides
			
		/// <inheritdoc/>
		/// <remarks>
		/// Returns True if the message's flags matches this condition's flags.
		/// </remarks>
		public override bool Evaluate(IContent content, IRuleDrivenContentProcessorContext context)
		{
			// Every flag set in the condition must also be set on the message, and extra message
			// flags are ignored: condition 0x5 matches message 0x7 but not 0x4, and None matches
			// any message.
			Utility.EnsureNotNull(content, "content");
			Utility.EnsureConvertible<IMessage>(content.Content, "content");
			Utility.EnsureNotNull(context, "context");

			// get the message
			IMessage message = content.Content as IMessage;

			// match message flags
			return (message.MessageFlags & flags_) == flags_;
		}

		protected override IRuleCondition CreateConcretePrototype()
		{		
			return new MessageFlagsCondition();
		}

		/// <inheritdoc/>
		public override void Deserialize(IProperty state)
		{
			// Expects the nested property that Serialize adds as the first value; Enum.Parse
			// accepts the comma-separated names that ToString gives for combined flags.
			flags_ = (MessageFlags)System.Enum.Parse(typeof(MessageFlags), (string)(state.Values[0] as IProperty).Values[0]);
		}

		/// <inheritdoc/>
		public override void Serialize(IProperty state)
		{
			state.Values.Add(new Property("message-flags", flags_.ToString()));
		}

		#endregion

		#region Private Members

		MessageFlags	flags_;

		#endregion
	}
}
