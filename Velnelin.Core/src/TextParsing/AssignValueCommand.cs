/*
 * Parser command "assign": pops a variable name and then a value, and records the value under that
 * name in the parse results.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class AssignValueCommand : TextParserCommandBase
    {
        public AssignValueCommand() : base("assign")
        {
        }

        #region ITextParserCommand Members
        public override ITextParserCommand CreatePrototype()
        {
            return new AssignValueCommand();
        }
        #endregion

		#region TextParserCommandBase Methods
		protected override bool OnExecute(TextParserContext context)
		{
			// Pop order matters: the variable name must be on top of the stack with the value
			// directly below it.
			string varName	= context.Stack.Pop();
			string value	= context.Stack.Pop();

			context.Results.AssignVariable(varName, value);
			Trace("Assigned {0} to {1}", varName, value);

			return true;
        }
		#endregion
    }
}
