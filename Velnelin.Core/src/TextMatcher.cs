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

            // Matching ignores case unless the options ask for MatchCase.
            bool matchCase = (textMatching_.Options & TextMatchingOptions.MatchCase) != 0;
            System.StringComparison comparison = matchCase ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase;

            switch (textMatching_.Kind)
            {
                case TextMatchingKind.Exact:
                    // Exact needs the whole text to equal one word; an empty word list never
                    // matches.
                    return list.Exists(delegate(string item) { return string.Equals(text, item, comparison); });
                case TextMatchingKind.StartsWith:
                    return list.Exists(delegate(string item) { return text.StartsWith(item, comparison); });
                case TextMatchingKind.EndsWith:
                    return list.Exists(delegate(string item) { return text.EndsWith(item, comparison); });
                case TextMatchingKind.Contains:
                    // An empty word in the list matches any text, since every string contains the
                    // empty string.
                    return list.Exists(delegate(string item) { return text.IndexOf(item, comparison) >= 0; });
                case TextMatchingKind.RegEx:
                    // Each word is a regular expression found anywhere in the text.
                    return list.Exists(delegate(string item) { return IsRegexMatch(text, item, matchCase); });
                case TextMatchingKind.Wildcards:
                    // Each word is a pattern for the whole text: '*' stands for any run of
                    // characters and '?' for one character.
                    return list.Exists(delegate(string item) { return IsRegexMatch(text, WildcardsToRegex(item), matchCase); });
                default:
                    throw new System.NotImplementedException();
            }
        }

        private static bool IsRegexMatch(string text, string pattern, bool matchCase)
        {
            System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.CultureInvariant;
            if (!matchCase)
                options |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            return System.Text.RegularExpressions.Regex.IsMatch(text, pattern, options);
        }

        private static string WildcardsToRegex(string pattern)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder("^");
            foreach (char c in pattern)
            {
                if (c == '*')
                    builder.Append(@"[\s\S]*");
                else if (c == '?')
                    builder.Append(@"[\s\S]");
                else
                    builder.Append(System.Text.RegularExpressions.Regex.Escape(c.ToString()));
            }
            builder.Append(@"\z");
            return builder.ToString();
        }

        #endregion

        #region Private Members

        private TextMatching textMatching_;

        #endregion
    }
}
