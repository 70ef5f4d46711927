/*
 * Base for conditions that test one message header against a list of words. The constructor
 * creates an empty word list and registers OnEvaluate with a TextMatcher built from the chosen
 * TextMatching, so every evaluation ends in OnEvaluateMatch, which hands the header value and the
 * word list to the matcher. The same word list is exposed through WordList and State. Serialize
 * writes it as a count followed by one child per word, Deserialize rebuilds it, and
 * GetStatefulDescription splices it into the description. ValidateState reports whether the list
 * holds at least one word.
 */
using System;
using System.Text;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides the functionality to apply text matching to a <see cref="IMessage">IMessage</see>'s specified <see cref="IMessageHeader">IMessageHeader</see>.
    /// </summary>
    /// <remarks>
    /// This class is abstract, and is intended to be inherited by any conditions desired that match words against a given message header.
    /// </remarks>
    /// <example>
    /// For instance, perhaps you'd like a condition that examines the "Subject" header of a message
    /// to see if it contains the phrase "green cats dance in the purple snow". Inherit from this class
    /// and pass in the messageHeaderName as "Subject", and a <c>Velnelin.Core.TextMatching</c> value
    /// as an arg. You can also override methods like
    /// <see cref="MessageHeaderMatchConditionBase.OnEvaluateMatch(MessageHeaderConditionBase{TextMatcher},IMessage,IMessageHeader,IRuleDrivenContentProcessorContext,TextMatcher)"/>
    /// to peform any operations inside the callback.
    /// </example>
    public abstract class MessageHeaderMatchConditionBase : MessageHeaderConditionBase<TextMatcher>, IRulePartWithWordList
    {
        /// <summary>
        /// Define the constructor for this class.
        /// </summary>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <param name="messageHeaderName">Name of the message header on which this condition operates, such as "To", "From", "Subject", etc.</param>
        /// <param name="textMatching"><see cref="Velnelin.Core.TextMatching"/> value describing the manner to match text in this condition.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messageHeaderName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        /// <seealso cref="Velnelin.Core.TextMatching"/>
        protected MessageHeaderMatchConditionBase(Guid id, string name, string messageHeaderName, TextMatching textMatching)
            : this(id, name, messageHeaderName, null, textMatching)
        {
        }

        /// <summary>
        /// Define the constructor for this class.
        /// </summary>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <param name="messageHeaderName">Name of the message header on which this condition operates, such as "To", "From", "Subject", etc.</param>
        /// <param name="description">Description of this condition.</param>
        /// <param name="textMatching"><see cref="Velnelin.Core.TextMatching"/> value describing the manner to match text in this condition.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messageHeaderName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        /// <seealso cref="Velnelin.Core.IRuleCondition"/>
        /// <seealso cref="Velnelin.Core.TextMatching"/>
        protected MessageHeaderMatchConditionBase(Guid id, string name, string messageHeaderName, string description, TextMatching textMatching)
            : base(id, name, messageHeaderName, description)
        {
            // The list starts empty, so a new condition fails ValidateState until words are added
            // through the list that WordList or State returns, or by Deserialize.
            wordList_ = new StringCollection();

            // Each condition has one matcher, fixed at construction; this class offers no way to
            // change the matching mode afterwards.
            SetCallback(OnEvaluate, new TextMatcher(textMatching));
        }

        #region IStatefulRulePart Members

        /// <summary>
        /// Gets or sets the state of the RulePart, implemented to allow access
        /// to the wordList private data member.
        /// </summary>
        public object State
        {
            get
            {
                // Returns the live list, not a copy, so callers can change the words through it.
                return wordList_;
            }

            set
            {
                // Nothing to do here.
            }
        }

        /// <summary>
        /// Gets a string describing the complete state (with all current values) of the specified IRulePart.
        /// </summary>
        /// <remarks>This allows concrete classes to customize the matching this condition does.</remarks>
        /// <returns>A descriptive string with all available information about an IRulePart state.</returns>
        public string GetStatefulDescription(string currentDescription)
        {
            // The description must hold two "|" markers around the part to be replaced; for
            // example, "sent to | people or a maling list |" with the words a and b becomes "sent
            // to any of 'a', 'b'". Without words, or without both markers, the description is
            // returned unchanged.
            string retval = currentDescription;

            // We only worry if there are strings in the list.
            if (wordList_.Count == 0)
                return retval;

            int index = retval.IndexOf('|');
            if (index == -1)
                return retval;
            int index2 = retval.IndexOf('|', index + 1);
            if (index2 == -1)
                return retval;

            StringBuilder builder = new StringBuilder();
            // Keeps the text before the first marker, including its trailing space; "any of " is
            // added only for two or more words, so a single word x gives "sent to 'x'".
            builder.Append(retval, 0, index);
            if (wordList_.Count > 1)
            {
                builder.Append("any of ");
            }
            foreach (string str in wordList_)
            {
                builder.AppendFormat("'{0}', ", str);
            }
            // Drops the final ", " left after the last quoted word; the list is non-empty here, so
            // at least one word and its separator were appended.
            builder.Length -= 2;
            // Appends whatever follows the second marker, which is empty for the
            // MessageToCondition description because that text ends with "|".
            builder.Append(retval.Substring(index2 + 1));
            retval = builder.ToString();

            return retval;
        }

        /// <summary>
        /// Validate if an <see cref="IRulePart">IRulePart</see> is in a state to be used.
        /// </summary>
        /// <remarks>A condition that can only check for a certain word would want to do this.</remarks>
        public virtual bool ValidateState()
        {
            // A condition with no words is not ready for use.
            return (wordList_ != null) && (wordList_.Empty == false);
        }
        #endregion

        bool OnEvaluate(MessageHeaderConditionBase<TextMatcher> sender, IMessage message, IMessageHeader messageHeader, IRuleDrivenContentProcessorContext context, TextMatcher callbackState)
        {
            // Adapter with the header delegate signature; it forwards to the virtual
            // OnEvaluateMatch so derived classes can override the matching step.
            return OnEvaluateMatch(sender, message, messageHeader, context, callbackState);
        }

        #region Public Class Members
        /// <summary>
        /// Expose the <see cref="IStringCollection"/> of words used by this class.
        /// </summary>
        /// <value>An <see cref="IStringCollection"/>.</value>
        public IStringCollection WordList
        {
            get
            {
                return wordList_;
            }
        }

        #endregion

        #region IRulePart Members

        /// <summary>
        /// Deserialize settings for an IRuleCondition
        /// </summary>
        public override void Deserialize(IProperty state)
        {
            // Expects the layout Serialize writes: the first child holds the count as text, and
            // children 1 to count hold the words; for example, the children "2", "a", "b" give the
            // list a, b. Any earlier words are cleared first.
            int wordCount = int.Parse((string)(state.Values[0] as IProperty).Values[0]);
            wordList_.Clear();
            for (int i = 0; i < wordCount; i++)
            {
                int index = i + 1;
                wordList_.Add((string)(state.Values[index] as IProperty).Values[0]);
            }
        }
        /// <summary>
        /// Serialize settings for an IRuleCondition
        /// </summary>
        public override void Serialize(IProperty state)
        {
            // The count is written as invariant-culture text ahead of the words, so Deserialize
            // knows how many children to read; each word follows in list order as an "item" child.
            state.Values.Add(new Property("count", wordList_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            for (int i = 0; i < wordList_.Count; i++)
            {
                state.Values.Add(new Property("item", wordList_[i]));
            }
        }
        #endregion

        /// <summary>
        /// This callback method for <see cref="MessageHeaderConditionBase{TextMatcher}.SetCallback(MessageHeaderConditionDelegate{TextMatcher},TextMatcher)"/> examines the match if the <see cref="Velnelin.Core.IRuleCondition">IRuleCondition</see> is in an applied state (the condition matched).  When overriding this member, the user can include any additional evaluation or operation here.
        /// </summary>
        /// <param name="sender">This <see cref="Velnelin.Core.MessageHeaderConditionBase{TState}">MessageHeaderConditionBase</see> instance.</param>
        /// <param name="message">The <see cref="IMessage">IMessage</see> being checked.</param>
        /// <param name="messageHeader">The <see cref="IMessageHeader">IMessageHeader</see> containing header details.</param>
        /// <param name="context">The <see cref="IRuleDrivenContentProcessorContext">IRuleDrivenContentProcessorContext</see> that contains the rule-based state.</param>
        /// <param name="matcher">The <see cref="Velnelin.Core.TextMatcher">TextMatcher</see> used for this criteria.</param>
        /// <returns>True if the criteria has matched the condition, false if not.</returns>
        protected virtual bool OnEvaluateMatch(MessageHeaderConditionBase<TextMatcher> sender, IMessage message, IMessageHeader messageHeader, IRuleDrivenContentProcessorContext context, TextMatcher matcher)
        {
            // A missing header, or a property that is not a header, never matches.
            if (messageHeader == null)
                return false;

            string messageBody = messageHeader.HeaderValue;
            if (messageBody == null)
                return false;

            // The matcher applies its TextMatching mode to compare the header value with the word
            // list; MessageToCondition, for example, uses Contains.
            return matcher.Match(messageBody, wordList_);
        }

        /// <summary>
        /// <see cref="Velnelin.Core.StringCollection">Velnelin.Core.StringCollection</see> object used to match the passed in string value.
        /// </summary>
        StringCollection wordList_;
    }
}
