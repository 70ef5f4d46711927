/*
 * Text-parser command that reads the characters at the cursor up to the next whitespace and pushes
 * them onto the context stack as one string.
 */
using System;
using System.Text;
using System.Diagnostics;


namespace Velnelin.Core.TextParsing
{
	public sealed class ReadToWhiteSpaceCommand : TextParserCommandBase
	{
		public ReadToWhiteSpaceCommand() : base("read_to_ws")
		{
		}


		public override ITextParserCommand CreatePrototype()
		{
			return new ReadToWhiteSpaceCommand();
		}


		protected override bool OnExecute(TextParserContext context)
		{
			StringBuilder builder = new StringBuilder();
			ITextScanner scanner = context.Scanner;
			char c = '\0';
			// Peek is used so the whitespace itself is left unconsumed for the next command. If
			// the cursor is already on whitespace, an empty string is pushed.
			while(!scanner.AtEnd && !char.IsWhiteSpace(c = scanner.Peek()))
			{
				builder.Append(c);
				scanner.Skip();
			}
			string s = builder.ToString();
			context.Stack.Push(s);
			Trace("Pushed {0}", s);
			return true;
		}
	}
}
