/*
 * Defines two parser commands. "comment" takes the top stack value and logs it, and "trace_off"
 * turns logger tracing off through a shared base class that writes a fixed tracing value. Each
 * command makes fresh copies of itself through CreatePrototype.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class CommentCommand : TextParserCommandBase
    {
        public CommentCommand()
            : base("comment")
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new CommentCommand();
        }

        /// <summary>
        /// The comment is popped whenever the stack has a value, and logged only while logging is
        /// enabled; an empty stack is left as it was. Every path returns true.
        /// </summary>
        protected override bool OnExecute(TextParserContext context)
        {
            string comment = context.Stack.Peek();
            if (comment != null)
            {
                context.Stack.Pop();
                if (context.Logger.Enabled)
                {
                    Log("Comment: {0}", comment);
                }
            }
            return true;
        }
    }


    public abstract class ToggleLoggerTracingCommandBase : TextParserCommandBase
    {
        private bool enableTracing_;
        /// <summary>
        /// enableTracing is the value written to the logger's tracing switch each time the command
        /// runs.
        /// </summary>
        public ToggleLoggerTracingCommandBase(string commandName, bool enableTracing)
            : base(commandName)
        {
            enableTracing_ = enableTracing;
        }
        protected override bool OnExecute(TextParserContext context)
        {
            context.Logger.TracingEnabled = enableTracing_;
            return true;
        }
    }

    public sealed class DisableTracingCommand : ToggleLoggerTracingCommandBase
    {
        public DisableTracingCommand()
            : base("trace_off", false)
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new DisableTracingCommand();
        }
    }

}
