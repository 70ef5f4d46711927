namespace Velnelin.Core
{
    /// <remarks>
    /// This class is a helper for rule conditions that match text based on a
    /// list of text items that mark a match and a text matching description.
    /// </remarks>
    public sealed class TextMatcher
    {
        #region Ctors/Dtor

        public TextMatcher(TextMatching textMatching)
        {
            Utility.EnsureNotNull(textMatching, "textMatching");
            textMatching_ = textMatching;
        }

        #endregion

        #region Methods

        public bool Match(string text, IStringCollection wordList)
        {
            Utility.EnsureNotNull(text, "text");
            Utility.EnsureNotNull(wordList, "wordList");

            // Copied to a List to use Exists over the string collection.
            System.Collections.Generic.List<string> list =
                new System.Collections.Generic.List<string>(wordList);

            switch (textMatching_.Kind)
            {
                case TextMatchingKind.Exact:
                    // Exact needs the whole text to equal one word; an empty word list never
                    // matches.
                    return list.Exists(delegate(string item) { return text == item; });
                case TextMatchingKind.Contains:
                    // An empty word in the list matches any text, since every string contains the
                    // empty string.
                    return list.Exists(delegate(string item) { return text.Contains(item); });
                default:
                    // Other matching kinds throw, so adding a kind needs a case here.
                    throw new System.NotImplementedException();
            }
        }

        #endregion

        #region Private Members

        private TextMatching textMatching_;

        #endregion
    }
}
