/*
 * A rule-text command named trace_on that passes true to its tracing-toggle base. CreatePrototype
 * returns a new, separate instance on every call.
 */
namespace Velnelin.Core.TextParsing
{
  /// <summary>
  /// Rule parsing command that enables rule engine tracing.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The command takes no arguments.  Care should be taken that the rule statement containing
  /// this command is put into the actions part of the rule.
  /// </para>
  /// </remarks>
  public sealed class EnableTracingCommand : ToggleLoggerTracingCommandBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public EnableTracingCommand() : base("trace_on", true) {
    }

    public override ITextParserCommand CreatePrototype() {
      return new EnableTracingCommand();
    }
  }
}
