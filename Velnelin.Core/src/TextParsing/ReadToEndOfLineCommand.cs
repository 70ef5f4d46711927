/*
 * Parser command named read_to_eol. It reads from the scanner's current position up to a line feed
 * or end of input, pushes that text onto the context's stack, and always reports success.
 */
using System;

namespace Velnelin.Core.TextParsing
{
    public sealed class ReadToEndOfLineCommand : TextParserCommandBase
    {
        public ReadToEndOfLineCommand()
            :
            base("read_to_eol")
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new ReadToEndOfLineCommand();
        }

        protected override bool OnExecute(TextParserContext context)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            ITextScanner scanner = context.Scanner;
            Char ch = '\0';


            // A '\0' from Peek is treated as end of input. The loop stops before a '\n', and the
            // '\n' is not appended.
            while ((ch = scanner.Peek()) != '\0' && ch != '\n')
            {
                sb.Append(ch);
                scanner.Skip();
            }

            // cut off CRLF!
            if (sb.Length > 0 && scanner.Look(-1) == '\r')
            {
                // Example: for "abc\r\ndef" the loop collects "abc\r", the check finds '\r' at
                // offset -1, and this step trims it, so "abc" is pushed.
                sb.Length -= 1;
            }

            // Here ch is the '\n' unless input ran out. Skipping it leaves the scanner at the
            // start of the next line, at 'd' in the example above.
            if (ch != 0)
            {
                // Proceed past ending character
                scanner.Skip();
            }

            String str = sb.ToString();

            context.Stack.Push(str);
            Trace("Pushed {0}", str);

            return true;
        }
    }
}
