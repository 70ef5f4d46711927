/*
 * Parser command "skip": pops a text from the stack, looks for it ahead in the scanner and moves
 * the scanner just past it.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class SkipTextCommand : TextParserCommandBase
    {
        public SkipTextCommand() : base("skip")
        {
        }

        #region ITextParserCommand Members
        public override ITextParserCommand CreatePrototype()
        {
            return new SkipTextCommand();
        }
        #endregion

		#region TextParserCommandBase Methods
		protected override bool OnExecute(TextParserContext context)
		{
			string text	= context.Stack.Pop();

			ITextScanner scanner = context.Scanner;
			int offset = scanner.OffsetOf(text);
			// When the text isn't found, the command returns false and the scanner does not move.
			if (offset == -1) return false;
                            
			// Example: offset 3 and text "ab" give 3 skips and then 2 more, leaving the scanner
			// right after the match.
			while (offset-- > 0)
			{
				scanner.Skip();
			}
		
			for (int i = 0; i < text.Length; i++)
			{
				scanner.Skip();
			}

			return true;
		}
		#endregion
    }
}
