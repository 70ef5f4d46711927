/*
 * A rule condition with a fixed id and name that matches messages whose From header contains any
 * of a list of words.
 */
using System;

namespace Velnelin.Core
{
    public sealed class MessageFromCondition : MessageHeaderMatchConditionBase
    {
        public MessageFromCondition()
            : base(new Guid("8820eb82-ea2d-4d3b-8d5b-17c4473418f3"), "MessageFromCondition", "From", "from | people or a mailing list |", new TextMatching(TextMatchingKind.Contains))
        {
        }

        /// <summary>
        /// Adds the given words to the word list; with no arguments the list stays empty.
        /// </summary>
        public MessageFromCondition(params string[] words) : this()
        {
            WordList.AddRange(words);
        }

        protected override IRuleCondition CreateConcretePrototype()
        {
            return new MessageFromCondition();
        }
    }
}
