/*
 * A rule condition that tests a message's flags against two masks. It matches when the message has
 * at least one flag of the match mask, or that mask is None, and none of the flags of the no-match
 * mask; both masks are saved as enum name strings in a fixed order.
 */
using System;


namespace Velnelin.Core
{
  #region MessageFlagsExCondition Class
  /// <summary>
  /// Describes a MessageFlagsExCondition.
  /// </summary>
  public sealed class MessageFlagsExCondition : MessageConditionBase<byte>
  {
    // cretor
    public MessageFlagsExCondition() :
      base(new Guid("0941d565-04cd-4151-8ad0-5bd32ca5849e"), "MessageFlagsExCondition")
    {
      flags_ = noFlags_ = MessageFlags.None;
    }

    public MessageFlagsExCondition(MessageFlags matchFlags, MessageFlags noMatchFlags) :
    this()
    {
      this.flags_ = matchFlags;
      this.noFlags_ = noMatchFlags;
    }


    #region IRuleCondition implementation
    public override bool Evaluate(IContent content, IRuleDrivenContentProcessorContext context)
    {
      Utility.EnsureNotNull(content, "content");
      Utility.EnsureConvertible<IMessage>(content.Content, "content");
      Utility.EnsureNotNull(context, "context");

      IMessage msg = content.Content as IMessage;
      MessageFlags msgFlags = msg.MessageFlags;
      // Example: match mask A|B and no-match mask C; flags B match, flags B|C do not, and flags C
      // alone do not; with match mask None any message lacking C matches.
      bool match = (flags_ == MessageFlags.None || (msgFlags & flags_) != 0) &&
        (msgFlags & noFlags_) == 0;
     return match;
    }
    #endregion

    protected override IRuleCondition CreateConcretePrototype()
    {
      return new MessageFlagsExCondition();
    }

    public override void Deserialize(IProperty state)
    {
      // Reads by position, so the match mask must be the first child and the no-match mask the
      // second, as Serialize adds them.
      flags_ = (MessageFlags)Enum.Parse(typeof(MessageFlags), (string)((IProperty)state.Values[0]).Values[0]);
      noFlags_ = (MessageFlags)Enum.Parse(typeof(MessageFlags), (string)((IProperty)state.Values[1]).Values[0]);
    }

    public override void Serialize(IProperty state)
    {
      state.Values.Add(new Property("message-flags", flags_.ToString()));
      state.Values.Add(new Property("message-flags-no-match", noFlags_.ToString()));
    }

    private MessageFlags flags_;
    private MessageFlags noFlags_;
  }
  #endregion
}
