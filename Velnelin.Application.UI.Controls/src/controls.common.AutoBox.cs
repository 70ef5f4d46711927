/*
 * Autocompletes semicolon-separated entries in a text box. Whenever the text, the caret or a click
 * changes, ProcessCurrentWord finds the half-open span of the entry around the caret and raises
 * SuggestionNeeded with that word. It fills a list box with the answers and places it in the
 * parent's controls just below the box. While the list is shown, Up and Down move its selection,
 * Return or a click applies it, and Escape hides it. ApplySuggestion replaces the recorded span
 * and sets the text through the Text setter, whose flag stops OnTextChanged from running again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using DevExpress.XtraEditors;

namespace Velnelin.Application.UI.Controls {

	public class AutoBox : TextEdit {
		IContainer components = null;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit fProperties;
		/// <summary>
		/// This list is never a child of this control. It is added to and removed from
		/// Parent.Controls, so Dispose frees it directly.
		/// </summary>
		ListBoxControl drop_ = new ListBoxControl();
		/// <summary>
		/// True while the list is in the parent's controls; ProcessCmdKey intercepts navigation
		/// keys only then.
		/// </summary>
		bool dropped_ = false;
		/// <summary>
		/// start_ and end_ mark the entry found last, as [start_, end_), or -1 when there is none;
		/// ApplySuggestion does nothing while either is -1.
		/// </summary>
		int start_ = -1;
		int end_ = -1;

		public AutoBox() {
			InitializeComponent();
			drop_.MouseClick += new System.Windows.Forms.MouseEventHandler(this.drop__MouseClick);
			drop_.TabStop = false;
		}

		private void InitializeComponent() {
			this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((ISupportInitialize)(this.fProperties)).BeginInit();
			this.SuspendLayout();
			this.fProperties.Name = "fProperties";
			((ISupportInitialize)(this.fProperties)).EndInit();
			this.ResumeLayout(false);
		}

		private void drop__MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			ApplySuggestion();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			if(disposing)
				drop_.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Set only while the Text setter runs, so OnTextChanged skips suggestion work for text set
		/// from code, such as by ApplySuggestion.
		/// </summary>
		bool settingText_ = false;
		public override string Text {
			get {
				return base.Text;
			}
			set {
				settingText_ = true;
				try {
					base.Text = value;
				}
				finally {
					settingText_ = false;
				}
			}
		}

		public override bool Focused {
			get {
				return EditorContainsFocus;
			}
		}

		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			if(settingText_)
				return;

			// Empty text hides the list and skips the word scan.
			if(String.IsNullOrEmpty(this.Text)) {
				if(this.Parent != null)
					this.Parent.Controls.Remove(drop_);
				dropped_ = false;
				return;
			}

			// A caret just before a ';' steps back into the entry that was typed. Example: "ab;cd"
			// with the caret at 2 gives Text[2] == ';', so pos becomes 1 and the word is "ab".
			int pos = SelectionStart;
			if(pos < this.Text.Length) {
				if(this.Text[pos] == ';')
					pos--;
			}
			ProcessCurrentWord(pos);
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) {
			if(dropped_) {
				// Up, Down, Return and Escape return true here and never reach the editor; Left
				// and Right fall through to the base handling below.
				switch(keyData) {
					case System.Windows.Forms.Keys.Up:
						if(drop_.SelectedIndex > 0)
							drop_.SelectedIndex--;
						return true;
					case System.Windows.Forms.Keys.Down:
						if(drop_.SelectedIndex < drop_.ItemCount - 1)
							drop_.SelectedIndex++;
						return true;
					case System.Windows.Forms.Keys.Return:
						ApplySuggestion();
						return true;
					case System.Windows.Forms.Keys.Escape:
						if(this.Parent != null)
							this.Parent.Controls.Remove(drop_);

						dropped_ = false;
						return true;
					case System.Windows.Forms.Keys.Left:
						break;
					case System.Windows.Forms.Keys.Right:
						break;
				}
			}

			bool handled = base.ProcessCmdKey(ref msg, keyData);

			// Left and Right re-evaluate the entry near the caret whether or not the list is
			// shown; a negative position is clamped to 0 in ProcessCurrentWord.
			if(keyData == System.Windows.Forms.Keys.Left) {
				ProcessCurrentWord(SelectionStart - 2);
			}
			if(keyData == System.Windows.Forms.Keys.Right) {
				int pos = SelectionStart + 1;
				if(pos < this.Text.Length) {
					if(this.Text[pos] == ';')
						pos--;
				}
				ProcessCurrentWord(pos);
			}
			return handled;
		}

		private void ApplySuggestion() {
			if(drop_.SelectedIndex < 0)
				return;

			if(start_ == -1 || end_ == -1)
				return;

			string suggestion = drop_.Items[drop_.SelectedIndex] as string;
			StringBuilder builder = new StringBuilder(this.Text);
			// Swaps the [start_, end_) span for the suggestion, then appends a semicolon to end
			// the text when the entry was the last one.
			builder.Remove(start_, end_ - start_);
			// Example: "ab;c" with span [3,4) and suggestion "cat" gives "ab;cat", then ";" is
			// added because end_ 4 is at least the old length 4.
			builder.Insert(start_, suggestion);
			if(end_ >= this.Text.Length)
				builder.Append(";");
			this.Text = builder.ToString();

			this.Focus();
			// Places the caret after the suggestion plus one. Continuing the example: 3 + 3 + 1 =
			// 7, clamped to 6, where Text[6] is ';'. The backward scan then finds start 7 at the
			// end of the text, so the list is hidden.
			SelectionStart = start_ + suggestion.Length + 1;
			int pos = SelectionStart;
			if(pos < this.Text.Length) {
				if(this.Text[pos] == ';')
					pos--;
			}
			ProcessCurrentWord(pos);
		}


		private void ProcessCurrentWord(int position) {
			if(this.DesignMode)
				return;

			// The span is cleared first, so a stale span never survives a scan that returns early
			// or finds no entry.
			start_ = -1;
			end_ = -1;

			if(position < 0)
				position = 0;
			if(position >= this.Text.Length)
				position = this.Text.Length - 1;

			// Nothing is scanned while text is selected or the text is empty.
			if(SelectionLength == 0 && this.Text.Length > 0) {

				int start = position;
				bool foundstart = false;
				// The entry starts after the nearest ';' at or before position, or at 0. A ';' as
				// the last character means there is nothing to complete, so the list is hidden.
				for(int i = start; i >= 0; i--) {
					if(this.Text[i] == ';') {
						start = i + 1;
						if(start >= this.Text.Length) {
							this.Parent.Controls.Remove(drop_);
							dropped_ = false;
							return;
						}
						foundstart = true;
						break;
					}
				}
				if(foundstart == false)
					start = 0;

				int end = position;
				bool foundend = false;
				// The entry ends at the next ';' at or after position, or at the text length.
				for(int i = end; i < this.Text.Length; i++) {
					if(this.Text[i] == ';') {
						end = Math.Max(i, 0);
						foundend = true;
						break;
					}
				}
				if(foundend == false)
					end = this.Text.Length;

				// This happens when position is on a ';' itself. In "ab;cd" at 2, start is 3 and
				// end is 2, so the list hides.
				if(end < start) {
					this.Parent.Controls.Remove(drop_);
					dropped_ = false;
				}
				else {
					string currentword = this.Text.Substring(start, end - start);
					if(String.IsNullOrEmpty(currentword) == false) {
						// Old items are cleared before the handlers are asked, and the first new
						// suggestion is preselected.
						drop_.Items.Clear();
						List<string> sugg = OnSuggestionNeeded(currentword);
						if(sugg != null && sugg.Count != 0) {
							foreach(string suggestion in sugg) {
								drop_.Items.Add(suggestion);
							}
							drop_.SelectedIndex = 0;
						}

						if(drop_.Items.Count != 0) {
							// Coordinates are the box's own, in the parent's space, so the list
							// sits directly under the box at the same width.
							drop_.Left = this.Left;
							drop_.Top = this.Top + this.Height;
							if(this.Parent != null) {
								drop_.Width = this.Width;
								this.Parent.Controls.Add(drop_);
								drop_.BringToFront();

								dropped_ = true;
							}
						}
						else {
							if(this.Parent != null) {
								this.Parent.Controls.Remove(drop_);
								dropped_ = false;
							}
						}
					}
					// The span is recorded even when the word is empty, so Return can still
					// replace it.
					start_ = start;
					end_ = end;
				}
			}
		}

		[NonSerialized]
		EventHandler<SuggestionNeededEventArgs> suggestionNeeded_;
		public event EventHandler<SuggestionNeededEventArgs> SuggestionNeeded {
			// The add and remove accessors are Synchronized, so subscriptions from several threads
			// lock on this instance.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				suggestionNeeded_ += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				suggestionNeeded_ -= value;
			}
		}
		protected virtual List<string> OnSuggestionNeeded(string word) {
			// Copies the delegate before invoking it. Returns null with no subscribers, otherwise
			// whatever list the handlers left in Suggestions.
			EventHandler<SuggestionNeededEventArgs> temp = suggestionNeeded_;
			if(temp == null)
				return null;

			SuggestionNeededEventArgs e = new SuggestionNeededEventArgs(word);
			temp(this, e);
			return e.Suggestions;
		}

		protected override void OnLostFocus(EventArgs e) {
			// Keeps the list open when focus moves into it, so a click on an item can still apply
			// it.
			if(drop_.Focused == false) {
				if(dropped_) {
					this.Parent.Controls.Remove(drop_);
					dropped_ = false;
				}
			}

			base.OnLostFocus(e);
		}

		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e) {
			base.OnMouseClick(e);
			// A click re-scans at the caret, with the same step back off a ';'.
			int pos = SelectionStart;
			if(pos < this.Text.Length) {
				if(this.Text[pos] == ';')
					pos--;
			}
			ProcessCurrentWord(pos);
		}
	}
}
