/*
 * Rich text box that splits its text into entries at WordSeparator (';' by default), asks
 * WordRecognize handlers about each entry, and underlines the entries any handler accepts. Every
 * text change runs ProcessText, which walks the text, while ProcessWord keeps words_ in step. An
 * entry with the same text and span is left alone, overlapping old entries are dropped, and a new
 * entry is formatted. The user's selection is restored after formatting. Tab moves focus instead
 * of entering a tab, and a double-click on an entry selects it and raises WordDoubleClicked.
 */
namespace Velnelin.Application.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using System.Drawing;
    using System.Windows.Forms;

    public class WordEdit : System.Windows.Forms.RichTextBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public WordEdit()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
            if( disposing && underlineFont_ != null )
            {
                underlineFont_.Dispose();
                underlineFont_ = null;
            }
        }

        /// <summary>
        /// EndPos is exclusive: for "ab;cd" the entries are "ab" from 0 to 2 and "cd" from 3 to 5.
        /// </summary>
        class WordInfo : IWordInfo
        {
            public WordInfo(string word, int startPos, int endPos)
            {
                word_ = word;
                startPos_ = startPos;
                endPos_ = endPos;
            }

            public string Word
            {
                get { return word_; }
            }

            public int StartPos
            {
                get { return startPos_; }
            }

            public int EndPos
            {
                get { return endPos_; }
            }

            public bool Recognized
            {
                get
                {
                    return recognized_;
                }
                set
                {
                    recognized_ = value;
                }
            }

            string word_;
            int startPos_;
            int endPos_;
            bool recognized_;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Skip the tab character - since it affects tab traversing when 
            // placed under dialog box

            if (e.KeyCode == Keys.Tab)
            {
                // In case the RichTextBox already accepted tab character, we need to remove it
                if (Text.EndsWith("\t"))
                {
                    words_.Clear();
                    Text = Text.Substring(0, Text.Length - 1);
                }
                // With Shift held focus moves backward, otherwise forward; only tab stops are
                // used, nested containers are searched and the order wraps around.
                this.Parent.SelectNextControl(this, !e.Shift, true, true, true);
            }
            else
            {
                e.Handled = false;
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Skip the tab character - since it affects tab traversing when 
            // placed under dialog box

            if (e.KeyCode == Keys.Tab)
            {
                // In case the RichTextBox already accepted tab character, we need to remove it
                if (Text.EndsWith("\t"))
                {
                    // Only the trailing tab is stripped on key up, because focus was already moved
                    // on key down.
                    words_.Clear();
                    Text = Text.Substring(0, Text.Length - 1);
                }
            }
            else
            {
                e.Handled = false;
                base.OnKeyUp(e);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Setting Text raises TextChanged again, so the nested call processes the stripped
            // text before this call goes on to process it as well.
            if (Text.EndsWith("\t"))
            {
                words_.Clear();
                Text = Text.Substring(0, Text.Length - 1);
            }

            ProcessText(Text);
        }

        void ProcessText(string text)
        {
            // Empty text drops all entries, leaving nothing to restyle.
            if (text.Length == 0)
            {
                words_.Clear();
                return;
            }

            StringBuilder sb = new StringBuilder();
            int startPos = 0;
            int endPos = 0;
            // ProcessWord moves the selection to restyle each entry, so the caret and selection
            // are saved here and restored at the end.
            int saveStart = SelectionStart;
            int saveLength = SelectionLength;
            List<IWordInfo> newList = new List<IWordInfo>();

            foreach (char c in text)
            {
                if (c == WordSeparator)
                {
                    ProcessWord(newList, sb.ToString(), startPos, endPos);

                    // Skips the separator: after "ab;", startPos and endPos both become 3.
                    startPos = endPos + 1;
                    endPos = startPos;
                    sb.Length = 0;
                }
                else
                {
                    sb.Append(c);
                    endPos++;
                }
            }

            // Grab the lingering word, if any
            ProcessWord(newList, sb.ToString(), startPos, endPos);

            // Old entries that lie past the end of the text are dropped.
            words_.RemoveAll(delegate(IWordInfo w) { return w.StartPos > endPos; });

            // New entries join the old entries that survived, including unchanged ones that
            // ProcessWord kept without adding them again.
            words_.AddRange(newList);

            Select(saveStart, saveLength);
        }

        void ProcessWord(List<IWordInfo> newList, string word, int startPos, int endPos)
        {
            int i = 0;
            while (i < words_.Count)
            {
                IWordInfo wordInfo = words_[i];
                // An entry with the same text and span is kept as it is, with its formatting and
                // Recognized flag, and no new entry is made.
                if (wordInfo.Word == word && wordInfo.StartPos == startPos &&
                    wordInfo.EndPos == endPos)
                {
                    // No need to process. 
                    return;
                }

                // Removes old entries that overlap the new span, with touching ends counted as
                // overlap. i moves on only when nothing was removed, because Remove shifts later
                // entries down.
                if ((wordInfo.StartPos <= startPos && wordInfo.EndPos >= startPos) ||
                    (wordInfo.StartPos >= startPos && wordInfo.StartPos <= endPos))
                {
                    words_.Remove(wordInfo);
                }
                else
                    i++;
            }

            Select(startPos, endPos - startPos);

            WordInfo newInfo = new WordInfo(word, startPos, endPos);
            newList.Add(newInfo);

            if (OnWordRecognize(word))
            {
                // One underlined font, built from the control's Font, serves every entry. The text
                // box may keep using the font it is given, so it is disposed only with the control.
                if (underlineFont_ == null)
                    underlineFont_ = new Font(Font, FontStyle.Underline);
                SelectionFont = underlineFont_;
                newInfo.Recognized = true;
            }
            else
            {
                // Unrecognised entries are set back to the control's plain Font.
                SelectionFont = Font;
                newInfo.Recognized = false;
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            Point pt = new Point(e.X, e.Y);
            IWordInfo wordInfo = GetWordAtPosition(pt);
            if (wordInfo != null)
            {
                Select(wordInfo.StartPos, wordInfo.EndPos - wordInfo.StartPos);

                OnWordDoubleClicked(wordInfo);
            }
        }

        public IWordInfo GetWordAtPosition(Point pt)
        {
            // Return if no word lies under this character
            int characterIndex = GetCharIndexFromPosition(pt);
            if (characterIndex == -1)
                return null;

            // The test includes EndPos, so a pointer on the separator right after an entry finds
            // that entry, and the first match in words_ wins.
            foreach (WordInfo wordInfo in words_)
            {
                if (characterIndex >= wordInfo.StartPos && characterIndex <= wordInfo.EndPos)
                {
                    return wordInfo;
                }
            }

            return null;
        }


        public delegate void WordDoubleClickedDelegate(object sender, IWordInfo word);

        public event WordDoubleClickedDelegate WordDoubleClicked;

        void OnWordDoubleClicked(IWordInfo word)
        {
            if (WordDoubleClicked != null)
                WordDoubleClicked(this, word);
        }

        public delegate void WordRecognizeDelegate(object sender, string word, ref bool recognized);

        public event WordRecognizeDelegate WordRecognize;
        
        /// <summary>
        /// Calls each handler in turn with recognized starting false and stops at the first one
        /// that sets it true; with no handlers every entry is unrecognised.
        /// </summary>
        bool OnWordRecognize(string word)
        {
            if (WordRecognize != null)
            {
                foreach (WordRecognizeDelegate d in WordRecognize.GetInvocationList())
                {
                    bool recognized = false;
                    d(this, word, ref recognized);
                    if (recognized)
                        return true;
                }
            }

            return false;
        }

        public IWordInfo [] Words
        {
            get
            {
                // Returns a new array, so callers can't add or remove entries in words_ through
                // it.
                IWordInfo [] words = new WordInfo[words_.Count];
                words_.CopyTo(words);
                return words;
            }
        }

        public override void Refresh()
        {
            base.Refresh();

            RefreshImpl();
        }

        void RefreshImpl()
        {
            // Clearing first forces every entry to be restyled and asked about again, not only the
            // changed ones.
            words_.Clear();
            ProcessText(Text);
        }

        [Browsable(false)]
        public char WordSeparator
        {
            get
            {
                return wordSeparator_;
            }
            set
            {
                wordSeparator_ = value;
            }
        }
        List<IWordInfo> words_ = new List<IWordInfo>();
        char wordSeparator_ = ';';
        Font underlineFont_;

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // The underline font was built from the old font, so a new one is made and every entry
            // is redone with it. The old one may still be in the text, so it is left to the GC.
            underlineFont_ = null;
            RefreshImpl();
        }
    }
}
