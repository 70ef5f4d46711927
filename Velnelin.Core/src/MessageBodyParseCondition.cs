/*
 * Condition that parses the plain-text part of a message body. It reads the "message.contents"
 * property, requires it to be a contents property and takes its text/plain part. It then runs the
 * configured parser commands over that text, stores the results in the rule context under the
 * results key, and matches when every required variable was parsed.
 */
using System;

using Velnelin.Core.TextParsing;

namespace Velnelin.Core
{
    /// <summary>
    /// Parses the content of a message body to determine if it contains the specified content and should be allowed passage.
    /// </summary>
    public sealed class MessageBodyParseCondition : MessagePropertyParseConditionBase
    {
        /// <summary>
        /// Create a MessageBodyParseCondition with default values.
        /// </summary>
        public MessageBodyParseCondition()
            : base(new Guid("397935ed-dd1c-404a-9e82-57378eff83bc"), "MessageBodyParseCondition", "message.contents", "with | specific content | in the body")
        {
        }

        /// <summary>
        /// Construct a MessageBodyParse condition with a results key and parser commands.
        /// </summary>
        /// <param name="parseResultsKey">The key under which the parse results are stored in the rule state.</param>
        /// <param name="parseCommands">The script text passed to the <see cref="Velnelin.Core.TextParsing.TextParser">TextParser</see>.</param>
        public MessageBodyParseCondition(string parseResultsKey, string parseCommands)
            : this()
        {
            // Set after the default constructor has run, so the fixed id, name and property name
            // are the same for every instance.
            ParseResultsKey = parseResultsKey;
            ParserCommands = parseCommands;
        }

        /// <summary>
        /// Create a prototype of this instance.
        /// </summary>
        /// <returns>An instance of this type.</returns>
        protected override IRuleCondition CreateConcretePrototype()
        {
            // The prototype is a plain default instance: the parser commands are not copied and
            // start as null, and the results key is the default one.
            return new MessageBodyParseCondition();
        }

        /// <summary>
        /// Examines a message body for a rule condition.
        /// </summary>
        /// <returns>True if the conditions applies, false if not.</returns>
        protected override bool OnEvaluateMatch(MessagePropertyConditionBase<TextParser> sender, IMessage message, IProperty messageProperty, IRuleDrivenContentProcessorContext context, TextParser parser)
        {
            // Replaces the base version, which converts the first property value to a string; here
            // the property must be a contents property, or the condition fails.
            IMessageContentsProperty imcProp = messageProperty as IMessageContentsProperty;
            if (imcProp == null)
                return false;
            IMessageContentCollection contentCollection = imcProp.Contents;
            if (contentCollection.Empty)
                return false;
            // Only the text/plain part is parsed, and all other parts are ignored.
            IMessageContent content = contentCollection.GetContentByType("text/plain");
            if ((content == null) || (content.Data == null))
                return false;
            ITextParseResults results = parser.Parse(content.Data, base.ParserCommands);
            context.State[this.ParseResultsKey] = results;
            return results.ParsedAllRequiredVariables;
        }
    }


}
