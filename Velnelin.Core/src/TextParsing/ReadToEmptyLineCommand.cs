using System.Collections.Generic;
using System.Text;

namespace Velnelin.Core.TextParsing {
    /// <summary>
    /// Provides an implementation of a text parser command that reads the currently parsed input
    /// up to, and not including, the first empty line (i.e. line with no characters), including
    /// any components of the line terminator.
    /// </summary>
    public sealed class ReadToEmptyLineCommand : TextParserCommandBase {
        public ReadToEmptyLineCommand() : base("read_to_empty") {
        }

        public override ITextParserCommand CreatePrototype() {
            return new ReadToEmptyLineCommand();
        }

        /// <summary>
        /// Consumes input up to and including the first blank line, and pushes the text before it.
        /// If no blank line is found, the rest of the input is pushed. For "a\r\n\r\nb" the command
        /// pushes "a" and leaves the scanner at "b".
        /// </summary>
        protected override bool OnExecute(TextParserContext context) {
            StringBuilder sb = new StringBuilder();
            ITextScanner sc = context.Scanner;

            char ch = '\0';
            while ((ch = sc.Peek()) != 0) {
                if (ch == '\n') {
                    if (sc.Look(1) == '\n') {
                        if (sb.Length > 0 && sc.Look(-1) == '\r') {
                            // Removes the '\r' already appended ahead of this '\n', so a CRLF line
                            // end is not kept in the result.
                            sb.Length -= 1;
                        }
                        sc.Skip(2);
                        break;
                    } else if (sc.Look(1) == '\r' && sc.Look(2) == '\n') {
                        if (sb.Length > 0 && sc.Look(-1) == '\r') {
                            sb.Length -= 1;
                        }
                        sc.Skip(3);
                        break;
                    } 
                }
                
                sb.Append(ch);
                sc.Skip();
            }

            string s = sb.ToString();
            context.Stack.Push(s);

            Trace("Pushed {0}", s);

            return true;
        }
    }
}
