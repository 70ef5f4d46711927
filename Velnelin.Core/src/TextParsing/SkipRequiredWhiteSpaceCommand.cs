/*
 * Parser command "required_ws": skips the whitespace at the cursor and fails, leaving the scanner
 * where it was, when there is none.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class SkipRequiredWhiteSpaceCommand : TextParserCommandBase
    {
        public SkipRequiredWhiteSpaceCommand() : base("required_ws")
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new SkipRequiredWhiteSpaceCommand();
        }

        protected override bool OnExecute(TextParserContext context)
        {
            ITextScanner scanner = context.Scanner;
            if (scanner.AtEnd || !char.IsWhiteSpace(scanner.Peek()))
                return false;
            while (!scanner.AtEnd && char.IsWhiteSpace(scanner.Peek()))
            {
                scanner.Skip();
            }
            return true;
        }
    }
}
