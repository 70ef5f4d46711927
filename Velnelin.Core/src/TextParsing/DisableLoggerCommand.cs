namespace Velnelin.Core.TextParsing {
    /// <summary>
    /// Provides an implementation of a text parser command that disables the text parser logger.
    /// </summary>
    public sealed class DisableLoggerCommand : ToggleLoggerCommandBase {
        /// <summary>
        /// Passes false to the base class to switch logging off.
        /// </summary>
        public DisableLoggerCommand()
            : base("log_off", false) {
        }

        public override ITextParserCommand CreatePrototype() {
            return new DisableLoggerCommand();
        }
    }
}
