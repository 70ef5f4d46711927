using System;
using System.Collections.Generic;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Raised by <see cref="AutoBox"/> for the entry at the caret; handlers add their matches to
    /// <see cref="Suggestions"/>.
    /// </summary>
    public class SuggestionNeededEventArgs : EventArgs
    {
        private readonly string word_;
        private readonly List<string> suggestions_ = new List<string>();

        public SuggestionNeededEventArgs(string word)
        {
            word_ = word;
        }

        public string Word
        {
            get { return word_; }
        }

        public List<string> Suggestions
        {
            get { return suggestions_; }
        }
    }
}
