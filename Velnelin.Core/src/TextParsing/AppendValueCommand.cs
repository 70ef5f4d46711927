/*
 * Parser command "append": pops a variable name and then a value, and adds the value to the values
 * already recorded under that name in the parse results (a new entry for each event).
 */
using System.Collections.Generic;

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

            // The first value for a later event (the variable has fewer values than the event-count
            // variable) starts a new entry; the rest extend it.
            IList<string> values = null, counted = null;
            string countName = context.Results.EventInfo.EventCountVariableName;
            if (countName != null && context.Results.VariableValues.TryGetValue(countName, out counted)
                && context.Results.VariableValues.TryGetValue(varName, out values) && values.Count < counted.Count)
                context.Results.AssignVariable(varName, value);
            else
                context.Results.AppendVariable(varName, value);
            Trace("Appended {0} to {1}", value, varName);

            return true;
        }
    }
}
