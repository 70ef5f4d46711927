/*
 * Parser command "ws": skips any whitespace at the cursor, none included, so it always succeeds.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class SkipWhiteSpaceCommand : TextParserCommandBase
    {
        public SkipWhiteSpaceCommand() : base("ws")
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new SkipWhiteSpaceCommand();
        }

        protected override bool OnExecute(TextParserContext context)
        {
            ITextScanner scanner = context.Scanner;
            while (!scanner.AtEnd && char.IsWhiteSpace(scanner.Peek()))
            {
                scanner.Skip();
            }
            return true;
        }
    }
}
