/*
 * String stack that text-parser commands use to hand results to each other; for example,
 * ReadToEndOfLineCommand pushes the line it read.
 */
using System.Collections.Generic;

namespace Velnelin.Core.TextParsing
{
    public sealed class TextStack : ITextStack
    {
        private Stack<string> stack_;

        public TextStack()
        {
            stack_ = new Stack<string>();
        }
   

        public string Peek()
        {
            // Peeking at an empty stack returns null instead of throwing. Push never accepts null,
            // so a null result always means the stack is empty.
            if (stack_.Count == 0)
            {
                return null;
            }
            return stack_.Peek();
        }

        public string Pop()
        {
            // Unlike Peek, popping an empty stack throws InvalidOperationException from Stack<T>.
            return stack_.Pop();
        }

        public void Push(string text)
        {
            Utility.EnsureNotNull(text, "text");
            stack_.Push(text);
        }
    }
}
