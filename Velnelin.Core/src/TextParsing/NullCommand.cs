/*
 * Parser command "null" that only logs the name of a command that was not registered, then reports
 * success.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class NullCommand : TextParserCommandBase
    {
		private string missingCommandName_;


        public NullCommand() : base("null")
        {
        }

		public string MissingCommandName
		{
			get
			{
				return missingCommandName_;
			}
			set
			{
				missingCommandName_ = value;
			}
		}

		#region ITextParserCommand Members
		public override ITextParserCommand CreatePrototype()
		{
			return new NullCommand();
		}
		#endregion

		#region TextParserCommandBase Methods
		protected override bool OnExecute(TextParserContext context)
		{
			Log("Command '{0}' is not registered", missingCommandName_);
			// Returns true without touching the stack or the scanner, so only the log shows the
			// missing command.
			return true;
        }
		#endregion
    }
}
