/*
 * Parser command "append": pops a variable name and then a value, and adds the value to the values
 * already recorded under that name in the parse results.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class AppendValueCommand : TextParserCommandBase
    {
        public AppendValueCommand() : base("append")
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new AppendValueCommand();
        }

        protected override bool OnExecute(TextParserContext context)
        {
            // Same stack order as "assign": the variable name on top, the value below it.
            string varName = context.Stack.Pop();
            string value = context.Stack.Pop();

            context.Results.AppendVariable(varName, value);
            Trace("Appended {0} to {1}", value, varName);

            return true;
        }
    }
}
