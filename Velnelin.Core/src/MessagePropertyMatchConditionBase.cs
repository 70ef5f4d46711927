/*
 * A rule condition base that tests one message property against a list of words, using a
 * TextMatcher built from the TextMatching given to the constructor. The constructor registers the
 * private OnEvaluate as the callback, with the matcher as its state. OnEvaluate forwards to the
 * overridable OnEvaluateMatch, which turns the property's first value into a string and matches it
 * against the list. That same word list serves as the rule part's state, fills in the
 * human-readable description, and is what Serialize and Deserialize write and read.
 */
using System;
using System.Text;

namespace Velnelin.Core
{
  /// <summary>
  /// Base rule condition for conditions that match on a message property using a 
  /// match specified either through a list of word objects (specifying a
  /// sequence of texts to match) or through a single word object (specifying a single
  /// text to match).
  /// </summary>
  /// <remarks>
  /// This class works much like its base class <see cref="MessagePropertyConditionBase"/>
  /// <footer><a href="StringMatchCondition.cs">See example of StringMatchCondition</a></footer>
  /// </remarks>
  public abstract class MessagePropertyMatchConditionBase : MessagePropertyConditionBase<TextMatcher>,
                                                            IRulePartWithWordList, 
                                                            IStatefulRulePart {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Initializes rule part's <see cref="IUniqueItem.Id"/> property.</param>
    /// <param name="name">
    /// Initializes rule part <see cref="IUniqueNamedItem.Name"/> properties of the
    /// <see cref="IDescriptor"/> property.
    /// </param>
    /// <param name="messagePropertyName">
    /// Name of the message attribute that this class examines.
    /// </param>
    /// <param name="textMatching"></param>
    protected MessagePropertyMatchConditionBase(Guid id, string name, string messagePropertyName,
                                                TextMatching textMatching)
      : this(id, name, messagePropertyName, null, textMatching) {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Initializes rule part's <see cref="IUniqueItem.Id"/> property.</param>
    /// <param name="name">
    /// Initializes rule part <see cref="IUniqueNamedItem.Name"/> properties of the
    /// <see cref="IDescriptor"/> property.
    /// </param>
    /// <param name="description">
    /// Initializes rule part <see cref="INamedItem.Description"/> properties of the
    /// <see cref="IDescriptor"/> property.
    /// </param>
    /// <param name="messagePropertyName">
    /// Name of the message attribute that this class examines.
    /// </param>
    /// <param name="textMatching"></param>
    protected MessagePropertyMatchConditionBase(Guid id, string name, string messagePropertyName,
                                                string description, TextMatching textMatching)
      : base(id, name, messagePropertyName, description)  {
      // The word list starts empty, so ValidateState fails until words are added through WordList
      // or Deserialize.
      wordList_ = new StringCollection();
      // Each instance gets its own matcher. It is passed as the callback state that reaches the
      // last parameter of OnEvaluate.
      SetCallback(new MessagePropertyConditionDelegate<TextMatcher>(OnEvaluate),
                                                                    new TextMatcher(textMatching));
    }

    /// <summary>
    /// Implements <see cref="IStatefulRulePart.State"/> for the statefule part.
    /// </summary>
    public object State {
      // State returns the live word list, not a copy. The empty setter ignores assignments, so the
      // state changes only by editing WordList or through Deserialize.
      get {
        return wordList_;
      }
      set {}
    }

    /// <summary>
    /// Implements <see cref="IStatefulRulePart.GetStatefulDescription"/> for the statefule part.
    /// </summary>
    /// <param name="currentDescription">
    /// Current description of the rule part.  This is the description that is 
    /// returned from <see cref="IRulePart.Descriptor"/> property'
    /// <see cref="IDescriptor.Description"/> property. It is useful to be 
    /// examined because often it documents how the part is configured.
    /// </param>
    ///  <footer><a href="StringMatchCondition.cs">See example of StringMatchCondition</a></footer>                                                                                                   
    public string GetStatefulDescription(string currentDescription) {
      // The method replaces the text between the first two '|' characters with the quoted words.
      // For example, "contains | specific words | in subject" with words a and b becomes "contains
      // any of 'a', 'b' in subject", and with the single word a it becomes "contains 'a' in
      // subject".
      string desc = currentDescription;

      // With no words, the placeholder between the bars is returned unchanged.
      if (wordList_.Count == 0)
        return desc;

      // A description with fewer than two '|' characters has nothing to replace, so it comes back
      // as given.
      int first = desc.IndexOf('|');
      if (first == -1)
        return desc;
      int second = desc.IndexOf('|', first + 1);
      if (second == -1)
        return desc;

      StringBuilder newDesc = new StringBuilder();

      newDesc.Append(desc, 0, first);
      if (wordList_.Count > 1)
        newDesc.Append("any of ");

      foreach (string word in wordList_)
        newDesc.AppendFormat("'{0}', ", word);

      // This removes the ", " after the last word. The list is known to be non-empty here, so
      // there is always one to remove.
      newDesc.Length -= 2;

      newDesc.Append(desc.Substring(second + 1));

      return newDesc.ToString();
    }

    public virtual bool ValidateState() {
      // The state is valid only when the list exists and its Empty property is false; subclasses
      // may tighten this.
      return wordList_ != null && wordList_.Empty == false;
    }

    private bool OnEvaluate(MessagePropertyConditionBase<TextMatcher> sender, IMessage message, 
      IProperty messageProperty, IRuleDrivenContentProcessorContext context, TextMatcher callbackState
    ) {
      // Forwarding keeps the registered delegate private while letting subclasses change the
      // matching by overriding OnEvaluateMatch.
      return OnEvaluateMatch(sender, message, messageProperty, context, callbackState);
    }

    /// <summary>
    /// Implements <see cref="IRulePartWithWordList.WordList"/> property.
    /// </summary>
    public IStringCollection WordList {
      get {
        return wordList_;
      }
    }
    
    protected virtual bool OnEvaluateMatch(MessagePropertyConditionBase<TextMatcher> sender, 
      IMessage message, IProperty messageProperty, 
      IRuleDrivenContentProcessorContext context, TextMatcher matcher
    ) {
      // A missing property or one with no values never matches.
      if (messageProperty == null || messageProperty.Values.Empty)
        return false;

      // Only the first value is examined; any later values are ignored.
      object value = messageProperty.Values[0];
      if (value == null)
        return false;

      string s = null;
      try {
        // Convert.ChangeType returns a string value as it is and formats IConvertible values with
        // the current culture, so the integer 42 becomes "42". Other types throw
        // InvalidCastException, which is logged below and leaves s null.
        s = (string)Convert.ChangeType(value, typeof(string));
      } catch(Exception exc) {
        BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
      }
      // A value that could not be turned into text counts as no match rather than as an error.
      if (s == null)
        return false;

      // The matcher's TextMatching decides the kind of comparison against the words.
      return matcher.Match(s, wordList_);
    }

    /// <summary>
    /// Implements <see cref="ISupportXmlImportExport.Deserialize"/> method.
    /// </summary>
    public override void Deserialize(IProperty state) {
      // The layout mirrors Serialize: slot 0 holds the count, and slots 1 to count hold one word
      // each. A non-numeric count makes int.Parse throw before the list is cleared, so the
      // existing words stay.
      int count = int.Parse((string)(state.Values[0] as IProperty).Values[0]);

      // Clearing first makes deserializing replace the words instead of adding to them.
      wordList_.Clear();

      for (int n = 0; n < count; ++n) {
        // Word n sits at slot n + 1 because slot 0 is taken by the count.
        int name_value_start = n + 1;
        wordList_.Add((string)(state.Values[name_value_start] as IProperty).Values[0]);
      }
    }

    /// <summary>
    /// Implements <see cref="ISupportXmlImportExport.Serialize"/> method.
    /// </summary>
    public override void Serialize(IProperty state) {
      // The count has to be the first value written, because Deserialize reads it from slot 0. For
      // two words this writes count "2" followed by two item properties.
      state.Values.Add(new Property("count", wordList_.Count.ToString()));

      int a;
      for (a = 0; a < wordList_.Count; ++a)
        state.Values.Add(new Property("item", wordList_[a]));
    }

    /// <summary>
    /// This one list is shared by State, WordList, matching, the description and serialization, and
    /// is never replaced after construction.
    /// </summary>
    StringCollection wordList_;
  }
}
