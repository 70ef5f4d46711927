/*
 * Parser command "top": pops a variable name and pushes that variable's last recorded value back
 * onto the stack.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core.TextParsing
{
    public sealed class GetTopValueCommand : TextParserCommandBase
    {
        public GetTopValueCommand() : base("top")
        {
        }

        #region ITextParserCommand Members
        public override ITextParserCommand CreatePrototype()
        {
            return new GetTopValueCommand();
        }
        #endregion

		#region TextParserCommandBase Methods
		protected override bool OnExecute(TextParserContext context)
		{
			string varName	= context.Stack.Pop();
			
			IList<string> values = null;
			string topResult = String.Empty;
			// An unknown variable or an empty list pushes an empty string, so one entry is always
			// pushed. Example: values ["a", "b"] push "b".
			if (context.Results.VariableValues.TryGetValue(varName, out values) && values.Count > 0)
			{
				topResult = values[values.Count - 1];
			}

			context.Stack.Push(topResult);
			Trace("Pushed {0}'s value {1}", varName, topResult);

			return true;
        }
		#endregion
    }
}
