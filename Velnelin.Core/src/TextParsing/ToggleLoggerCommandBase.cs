/*
 * Base of the parser commands that switch the parse logger on or off ("log_on", "log_off"); the
 * derived command fixes its name and the state it sets.
 */
namespace Velnelin.Core.TextParsing
{
    public abstract class ToggleLoggerCommandBase : TextParserCommandBase
    {
        protected ToggleLoggerCommandBase(string commandName, bool enable)
            : base(commandName)
        {
            enable_ = enable;
        }

        protected override bool OnExecute(TextParserContext context)
        {
            context.Logger.Enabled = enable_;
            return true;
        }

        bool enable_;
    }
}
