/*
 * A rule condition with a fixed id and name that matches messages whose Sender header contains any
 * of a list of words. RSS items carry their feed's server there.
 */
using System;

namespace Velnelin.Core
{
    public sealed class MessageSenderCondition : MessageHeaderMatchConditionBase
    {
        public MessageSenderCondition()
            : base(new Guid("dd1035cb-5cac-4c63-bfe1-77333819a8e3"), "MessageSenderCondition", "Sender", "sent by | people or a feed |", new TextMatching(TextMatchingKind.Contains))
        {
        }

        public MessageSenderCondition(params string[] words) : this()
        {
            WordList.AddRange(words);
        }

        protected override IRuleCondition CreateConcretePrototype()
        {
            return new MessageSenderCondition();
        }
    }
}
