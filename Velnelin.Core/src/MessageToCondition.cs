/*
 * Concrete condition that tests the message's To header against its word list using Contains
 * matching. The two "|" markers in its description mark where GetStatefulDescription puts the
 * quoted words.
 */
using System;


namespace Velnelin.Core
{
    /// <summary>
    /// Evaluates the "To" header of a message looking for a particular word or phrase.
    /// </summary>
    public sealed class MessageToCondition : MessageHeaderMatchConditionBase
    {
        public MessageToCondition()
                : base(new Guid("13ce7da5-33fc-4af7-b4e5-c01645c6e406"), "MessageToCondition", "To", "sent to | people or a maling list |", new TextMatching(TextMatchingKind.Contains))
        {
        }
        /// <summary>
        /// Construct a condition with an arbitrary amount of strings.
        /// </summary>
        /// <param name="words">A <see cref="System.String">System.String</see> <see langword="params">array</see> of items to match against.</param>
        public MessageToCondition(params string[] words)
            : this()
        {
            // Words are appended after the default constructor has set up the empty list and the
            // matcher.
            WordList.AddRange(words);
        }

        /// <summary>
        /// Create a prototype of this instance.
        /// </summary>
        /// <returns>An instance of this type.</returns>
        protected override IRuleCondition CreateConcretePrototype()
        {
            // The prototype starts with an empty word list, because the words are not carried
            // over.
            return new MessageToCondition();
        }

    }
}
