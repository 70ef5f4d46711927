/*
 * Reads a string one character at a time with a single cursor. Peek looks at characters without
 * moving the cursor, and Get consumes one. Both return NullChar outside the string, so callers
 * detect the end by that value.
 */
using System;


namespace Velnelin.Core.ExpressionEvaluation
{
	public sealed class Scanner
	{
		/* Public constants */
		public const char NullChar = '\0';


		/* Construction */
		public Scanner(string text)
		{
			if(text == null)
			{
				throw new ArgumentNullException("text");
			}
			s_ = text;
			i_ = 0;
			len_ = s_.Length;
		}

		public char Peek()
		{
			return Peek(0);
		}


		public char Peek(int lookAhead)
		{
			int index = i_ + lookAhead;
			if(index < 0 || index >= len_)
			{
				return NullChar;
			}
			return s_[index];
		}


		/// <summary>
		/// At the end, the cursor does not move: on "ab", Get returns 'a', then 'b', then NullChar
		/// repeatedly while the cursor stays at 2.
		/// </summary>
		public char Get()
		{
			char result = Peek(0);
			if(result != NullChar)
			{
				++i_;
			}
			return result;
		}


		/// <summary>
		/// Advances without a bounds check; later reads past the end still return NullChar.
		/// </summary>
		public void Skip()
		{
			++i_;
		}


		/* Data fields */
		private string s_;
		private int i_;
		private int len_;
	}
}
