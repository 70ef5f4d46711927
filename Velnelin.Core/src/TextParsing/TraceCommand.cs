using System.Collections.Generic;

namespace Velnelin.Core.TextParsing {
    /// <summary>
    /// Provides an implementation of a text parser command that pops an input from the execution context
    /// stack and logs it.
    /// </summary>
    public sealed class TraceCommand : TextParserCommandBase {
        public TraceCommand()
            : base("trace") {
        }

        public override ITextParserCommand CreatePrototype() {
            return new TraceCommand();
        }

        /// <summary>
        /// When Peek yields null, a newline is logged and the stack is left untouched. Otherwise
        /// the value is consumed.
        /// </summary>
        protected override bool OnExecute(TextParserContext context) {
            string msg = context.Stack.Peek();

            if (msg == null) {
                msg = "\n";
            } else {
                context.Stack.Pop();
            }

            Log("Trace: {0}", msg);
            return true;
        }
    }

}
