/*
 * Scans a string character by character, tracking a 1-based line and column and a 0-based offset.
 * Peek and Look return '\0' past the ends instead of throwing, whereas Read throws at the end.
 * Position hands out a copy of the state and accepts a saved one back, letting a parser try a path
 * and rewind; a saved position only works with a scanner over the same string instance.
 */
using System;

namespace Velnelin.Core.TextParsing
{
	public sealed class TextScanner : ITextScanner
	{
		/// <summary>
		/// The live state is never handed out directly, so positions that callers saved stay
		/// unchanged as scanning goes on.
		/// </summary>
		private ScannerPosition state_;

		public TextScanner(string text)
		{
			Utility.EnsureNotNull(text, "text");
			state_ = new ScannerPosition(1, 1, 0, text);
		}

		public bool AtEnd
		{
			get { return state_.pos_ >= state_.text_.Length; }
		}
		
		public char Peek()
		{
			if (AtEnd)
				return '\0';
			return state_.text_[state_.pos_];
		}

		/// <summary>
		/// The offset is relative to the current position and may be negative; e.g. at pos 3,
		/// Look(-1) reads index 2 and Look(-4) returns '\0'.
		/// </summary>
		public char Look(int offset)
		{
			if (offset > 0 && state_.pos_ + offset >= state_.Text.Length)
				return '\0';
			if (state_.pos_ + offset < 0)
				return '\0';
			return state_.text_[state_.pos_ + offset];
		}
		
		/// <summary>
		/// A line feed starts a new line at column 1; a carriage return leaves the column
		/// unchanged, so "\r\n" counts as one line break. Any other character moves the column on
		/// by one.
		/// </summary>
		public char Read()
		{
			if (AtEnd)
				throw new InvalidOperationException("End of text reached");
			char ch = state_.text_[state_.pos_++];
			switch (ch)
			{
			case '\n': state_.column_ = 1; ++state_.line_; break;
			case '\r': break;
			default: ++state_.column_; break;
			}
			return ch;
		}
		
		public void Skip()
		{
			Read();
		}

		public void Skip(int count)
		{
			if (count <= 0) throw new ArgumentOutOfRangeException("count");
			if (state_.pos_ + count > state_.text_.Length)
				throw new InvalidOperationException("End of text reached");
			// Read keeps the line and column in step.
			while (count-- > 0)
				Read();
		}
		
		/// <summary>
		/// Returns the distance from the current position to the next occurrence, e.g. at pos 4
		/// with a match at index 10 it returns 6; returns -1 when not found or at end.
		/// String.IndexOf(string, int) compares using the current culture.
		/// </summary>
		public int OffsetOf(string text)
		{
			Utility.EnsureNotNull(text, "text");
			if (AtEnd)
				return -1;
			int i = state_.text_.IndexOf(text, state_.pos_);
			if (i != -1)
				i -= state_.pos_;
			return i;
		}

		/// <summary>
		/// Stops at end of text because Peek then returns '\0', which is not whitespace.
		/// </summary>
		public void SkipWhite()
		{
			while (char.IsWhiteSpace(Peek()))
				Skip();
		}
		
		public IScannerPosition Position
		{
			get
			{
				return new ScannerPosition
				(
					state_.line_,
					state_.column_,
					state_.pos_,
					state_.text_
				);
			}
			set
			{
				// Accepts only positions of this scanner's own type, taken over the very same
				// string instance (reference equality, not equal text); the values are copied in
				// so the caller's object is not shared.
				Utility.EnsureConvertible<ScannerPosition>(value, "position");
				ScannerPosition pos = (ScannerPosition)value;
				if (!object.ReferenceEquals(pos.Text, state_.Text))
					throw new InvalidOperationException();
				state_ = new ScannerPosition(pos.Line, pos.Column, pos.Position, pos.Text);
			}
		}

		private sealed class ScannerPosition : IScannerPosition
		{
			internal int line_;
			internal int column_;
			internal int pos_;
			internal string text_;
				
			public ScannerPosition(int line, int column, int internalPosition, string internalText)
			{
				line_ = line;
				column_ = column;
				pos_ = internalPosition;
				text_ = internalText;
			}

			public int Line
			{
				get { return line_; }
			}
			
			public int Column
			{
				get { return column_; }
			}

			internal int Position
			{
				get { return pos_; }
			}
			
			internal string Text
			{
				get { return text_; }
			}

			/// <summary>
			/// Debug text showing the rest of the input when at most 20 characters remain,
			/// otherwise the first 17 plus "...", e.g. 25 left gives 17 characters and the
			/// ellipsis.
			/// </summary>
			public override string ToString()
			{
				string text = null;
				if (pos_ >= text_.Length)
				{
					text = "<eof>";
				}
				else if (text_.Length - pos_ > 20)
				{
					text = string.Format("<{0}...>", text_.Substring(pos_, 17));
				}
				else
				{
					text = string.Format("<{0}>", text_.Substring(pos_));
				}
				return string.Format("[line {0}, column {1}, pos {2} ({3})]",
					line_, column_, pos_, text);
			}
		}
	}
}
