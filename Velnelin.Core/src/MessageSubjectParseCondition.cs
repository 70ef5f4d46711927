/*
 * Rule condition tied to the message's Subject property; it takes a results key and parser
 * commands, and its evaluation lives in MessagePropertyParseConditionBase.
 */
using System;
using Velnelin.Core.Messages;

namespace Velnelin.Core
{
    public sealed class MessageSubjectParseCondition :
        MessagePropertyParseConditionBase
    {
        /// <summary>
        /// Every instance gets this same fixed GUID, so the id marks the kind of condition, not an
        /// individual object.
        /// </summary>
        public MessageSubjectParseCondition()
            :
            base(
                new Guid("{FC16B9CC-CA6B-4a75-8316-88B6757C342A}"),
                 "MessageSubjectParseCondition",
                "Subject",
                "with | specific content | in the subject")
        {
        }

        /// <summary>
        /// Chains to the default constructor first, so the fixed id and names are set before the
        /// key and the commands.
        /// </summary>
        public MessageSubjectParseCondition(
                String parseResultsKey,
                String parseCommands)
            :
            this()
        {
            ParseResultsKey = parseResultsKey;
            ParserCommands = parseCommands;
        }

        protected override IRuleCondition CreateConcretePrototype()
        {
            return new MessageSubjectParseCondition();
        }
    }
}
