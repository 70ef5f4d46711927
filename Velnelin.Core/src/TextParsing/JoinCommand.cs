using System;
using System.Collections.Generic;

namespace Velnelin.Core.TextParsing {
    /// <summary>
    /// Provides an implementation of a text parser command that
    /// takes a line delimited string form the stack and joins it with a seperator character/string
    /// and places it back on the execution stack.
    /// </summary>
    public sealed class JoinCommand : TextParserCommandBase {
        public JoinCommand() : base("join") {
        }

        public override ITextParserCommand CreatePrototype() {
            return new JoinCommand();
        }

        /// <summary>
        /// The separator must be on top of the stack, with the text beneath it. Lines split on any
        /// of CR, LF or CRLF, and blank lines are dropped. For example "a\r\nb\n\nc" with ", "
        /// gives "a, b, c".
        /// </summary>
        protected override bool OnExecute(TextParserContext context) {
            string seperator = context.Stack.Pop();
            string lineDelimited = context.Stack.Pop();

            string[] split = lineDelimited.Split(new string[] { "\r", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            lineDelimited = String.Join(seperator, split);

            context.Stack.Push(lineDelimited);

            Trace("Pushed joined value {0}", lineDelimited);

            return true;
        }
    }
}
