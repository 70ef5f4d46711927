/*
 * Base for conditions that run a text parser over one message property. The constructor creates
 * one TextParser per condition and registers it as the callback state. Evaluation then flows
 * through Evaluate, ForwardCallback and OnEvaluate to the virtual OnEvaluateMatch. That method
 * converts the property's first value to text, parses it with the configured commands and stores
 * the results in the rule context under the results key. The condition matches when the parse
 * filled every required variable. The commands and the results key are saved and restored as two
 * child properties.
 */
using System;
using Velnelin.Core.TextParsing;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides the basic functionality of a condition that parses a property of an <see cref="IMessage">IMessage</see>.
    /// </summary>
    public abstract class MessagePropertyParseConditionBase : MessagePropertyConditionBase<TextParser>
    {
        /// <summary>
        /// Define the constructor for this class.
        /// </summary>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <param name="messagePropertyName">Name of the message property to check.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messagePropertyName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        /// <seealso cref="Velnelin.Core.IRuleCondition"/>
        protected MessagePropertyParseConditionBase(Guid id, string name, string messagePropertyName)
            : this(id, name, messagePropertyName, null)
        {
        }

        /// <summary>
        /// Define the constructor for this class.
        /// </summary>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <param name="messagePropertyName">Name of the message property to check.</param>
        /// <param name="description">Description of this condition.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messagePropertyName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        /// <remarks>
        /// See other <see cref="Velnelin.Core.IRuleCondition"/> implementations for examples of how to define a constructor for these classes.
        /// </remarks>
        protected MessagePropertyParseConditionBase(Guid id, string name, string messagePropertyName, string description)
            : base(id, name, messagePropertyName, description)
        {
            // The same parser object is reused for every evaluation of this condition; it is not
            // created per message.
            parser_ = new TextParser();
            // Results go where MessageActionGenerateTopicEvents reads them by default.
            parseResultsKey_ = ContextStateKeys.ParseKey;
            SetCallback(OnEvaluate, parser_);
        }

        bool OnEvaluate(MessagePropertyConditionBase<TextParser> sender, IMessage message, IProperty messageProperty, IRuleDrivenContentProcessorContext context, TextParser callbackState)
        {
            // Adapter whose only job is to forward to the virtual OnEvaluateMatch, so derived
            // classes can override the matching step without touching the callback registration.
            return OnEvaluateMatch(sender, message, messageProperty, context, callbackState);
        }

        /// <summary>
        /// Gets or sets the commands to pass to the <see cref="Velnelin.Core.TextParsing.TextParser">TextParser</see>.
        /// </summary>
        /// <value>The commands to pass to the <see cref="Velnelin.Core.TextParsing.TextParser">TextParser</see>.</value>
        protected virtual string ParserCommands
        {
            get
            {
                return parserCommands_;
            }
            set
            {
                parserCommands_ = value;
            }
        }
        /// <summary>
        /// Gets or sets key that the<see cref="Velnelin.Core.TextParsing.TextParser">TextParser</see> uses to store its results.
        /// </summary>
        /// <value>The key that the <see cref="Velnelin.Core.TextParsing.TextParser">TextParser</see> uses to store its results.</value>
        protected virtual string ParseResultsKey
        {
            get
            {
                return parseResultsKey_;
            }
            set
            {
                parseResultsKey_ = value;
            }
        }

        #region IRulePart Members

        public override void Deserialize(IProperty state)
        {
            // Reads by position, in the order Serialize writes: the first child holds the commands
            // and the second the results key, each in its own first value.
            ParserCommands = (string)(state.Values[0] as IProperty).Values[0];
            ParseResultsKey = (string)(state.Values[1] as IProperty).Values[0];
        }
        public override void Serialize(IProperty state)
        {
            // Null settings are saved as empty strings, so a null setting comes back as an empty
            // string after a round trip; for example, a null ParserCommands gives a "commands"
            // child whose value is an empty string.
            state.Values.Add(new Property("commands", ((ParserCommands != null) ? ParserCommands : string.Empty)));
            state.Values.Add(new Property("results-key", ((ParseResultsKey != null) ? ParseResultsKey : string.Empty)));
        }
        #endregion

        /// <summary>
        /// This callback method for <see cref="MessagePropertyConditionBase{TextParser}.SetCallback(MessagePropertyConditionDelegate{TextParser},TextParser)"/>
        /// evaluates the match when the <see cref="Velnelin.Core.IRuleCondition">IRuleCondition</see>
        /// is in an applied state (the condition matched).  When overriding this member, the user can
        /// include any additional evaluation or operation here.
        /// </summary>
        /// <param name="sender">This class.</param>
        /// <param name="message">The <see cref="IMessage">IMessage</see> being checked.</param>
        /// <param name="messageProperty">The <see cref="IProperty">IProperty</see> being checked.</param>
        /// <param name="context">The <see cref="IRuleDrivenContentProcessorContext">IRuleDrivenContentProcessorContext</see> that contains the rule-based state.</param>
        /// <param name="parser">The current <see cref="TextParser">TextParser</see>.</param>
        protected virtual bool OnEvaluateMatch(MessagePropertyConditionBase<TextParser> sender, IMessage message, IProperty messageProperty, IRuleDrivenContentProcessorContext context, TextParser parser)
        {
            // A missing property, or one with no values, never matches.
            if ((messageProperty == null) || (messageProperty.Values.Empty))
                return false;

            object obj = messageProperty.Values[0];
            if (obj == null)
                return false;

            string str = null;
            try
            {
                // Only the first value is parsed; a value that cannot be converted to a string is
                // logged and treated as no match.
                str = (string)Convert.ChangeType(obj, typeof(string));
            }
            catch (Exception excc)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", excc.ToString());
            }
            if (str == null)
                return false;
            // Results are stored in the context state even when the parse falls short, so whoever
            // reads that key sees the latest parse, whether it succeeded or not.
            ITextParseResults results = parser.Parse(str, ParserCommands);
            context.State[parseResultsKey_] = results;
            // The condition holds only if every variable the commands mark as required was filled.
            return results.ParsedAllRequiredVariables;
        }


        string parserCommands_;
        /// <summary>
        /// Created in the constructor and handed to SetCallback as the callback state.
        /// </summary>
        TextParser parser_;
        string parseResultsKey_;
    }
}
