/*
 * Parser command "read_word": reads the letters and digits at the cursor and pushes them onto the
 * context stack as one string. It fails, pushing nothing, when the cursor is not on a letter or a
 * digit.
 */
using System.Text;

namespace Velnelin.Core.TextParsing
{
    public sealed class ReadWordCommand : TextParserCommandBase
    {
        public ReadWordCommand() : base("read_word")
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new ReadWordCommand();
        }

        protected override bool OnExecute(TextParserContext context)
        {
            StringBuilder builder = new StringBuilder();
            ITextScanner scanner = context.Scanner;
            while (!scanner.AtEnd && char.IsLetterOrDigit(scanner.Peek()))
            {
                builder.Append(scanner.Read());
            }
            if (builder.Length == 0)
                return false;
            string s = builder.ToString();
            context.Stack.Push(s);
            Trace("Pushed {0}", s);
            return true;
        }
    }
}
