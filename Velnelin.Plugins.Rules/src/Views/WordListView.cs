/*
 * Edits a word list in a multiline text box, one entry per line, and wraps that editor in a dialog
 * form. Setting WordList keeps the given collection and shows its entries joined by newlines.
 * Reading it clears that same collection and refills it from the text, so the caller's object is
 * changed in place. UIWordList docks the view to fill itself, takes the view's size and forwards
 * WordList to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;

namespace Velnelin.Plugins.Rules.Views
{
    /// <summary>
    /// Edits a list of words, phrases or addresses, one a line, with OK and Cancel buttons for
    /// the dialog that hosts it. Reading WordList refills the list that was set (or a new one)
    /// from the lines, so a caller holding the list it passed in sees the edit.
    /// </summary>
    public class WordListView : UserControlViewBase, IWordListView
    {
        private IStringCollection wordList_;

        private LabelControl lblHint;
        private TextBox txtWords;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        public WordListView()
        {
            InitializeComponent();
        }

        public IStringCollection WordList
        {
            get
            {
                if (wordList_ == null)
                    wordList_ = new StringCollection();
                wordList_.Clear();
                // Splitting on both CR and LF and dropping empty entries handles CRLF endings and
                // blank lines. For example, the lines " apple ", "", "pear" and "apple" give apple
                // and then pear, because each line is trimmed and repeats are skipped.
                foreach (string line in txtWords.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string word = line.Trim();
                    if (word.Length > 0 && !wordList_.Contains(word))
                        wordList_.Add(word);
                }
                return wordList_;
            }
            set
            {
                wordList_ = value;
                txtWords.Text = value == null ? string.Empty : string.Join(Environment.NewLine, new System.Collections.Generic.List<string>(value).ToArray());
            }
        }

        public IRulePartValidationResults ValidatePart()
        {
            return null;
        }

        private void InitializeComponent()
        {
            this.lblHint = new LabelControl();
            this.txtWords = new TextBox();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();

            this.lblHint.AutoSize = true;
            this.lblHint.Location = new Point(8, 8);
            this.lblHint.Text = "Type each word, phrase or address on its own line:";

            this.txtWords.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtWords.Multiline = true;
            this.txtWords.ScrollBars = ScrollBars.Vertical;
            this.txtWords.Location = new Point(8, 28);
            this.txtWords.Size = new Size(344, 170);
            this.txtWords.TabIndex = 0;

            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(196, 206);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(277, 206);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;

            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.txtWords);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Size = new Size(360, 237);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// The word list editor as a dialog of its own, for the stateful rule part controllers.
    /// </summary>
    internal class UIWordList : XtraForm
    {
        private WordListView view_;

        public UIWordList()
        {
            view_ = new WordListView();
            view_.Dock = DockStyle.Fill;
            this.Text = "Words, phrases or addresses";
            // The client area takes the view's designed size of 360 by 237 before the view is
            // added and docked.
            this.ClientSize = view_.Size;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(view_);
        }

        public IStringCollection WordList
        {
            get { return view_.WordList; }
            set { view_.WordList = value; }
        }
    }
}
