/*
 * Parser command named log_on that passes true to ToggleLoggerCommandBase; CreatePrototype returns
 * a new instance each time.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class EnableLoggerCommand : ToggleLoggerCommandBase
    {
        public EnableLoggerCommand()
            :
            base("log_on", true)
        {
        }

        public override ITextParserCommand CreatePrototype()
        {
            return new EnableLoggerCommand();
        }
    }
}
