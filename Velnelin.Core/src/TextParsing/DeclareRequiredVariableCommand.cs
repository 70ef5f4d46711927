/*
 * A rule-text command named required that takes one argument from the parser context's stack,
 * records it in the context results as a required variable, traces the name, and always reports
 * success.
 */
namespace Velnelin.Core.TextParsing
{
  /// <summary>
  /// Rule parsing command that declares a variable that needs to be set by calling code.  
  /// If the variable is set (in the calling code), this command has no effect.
  /// </summary>
  /// <remarks>
  /// <para>The single argument denotes the name of a variable that is required and need 
  /// to be seto by the calling code.
  /// </para>
  /// </remarks>
  /// <example>
  /// Example:
  /// 
  /// <c>required 'content-type-extension'</c> declares that the value of the 
  /// <c>content-type-extension</c> variable needs to be set by calling code.
  /// </example>
  public sealed class DeclareRequiredVariableCommand : TextParserCommandBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DeclareRequiredVariableCommand() : base("required") {
    }

    public override ITextParserCommand CreatePrototype() {
      return new DeclareRequiredVariableCommand();
    }

    protected override bool OnExecute(TextParserContext context) {
      // The variable name is expected on top of the context stack. Popping removes it, so it is
      // not left behind for the command that runs next.
      string name = context.Stack.Pop();
      context.Results.DeclareRequiredVariable(name);
      Trace("Declared required variable {0}", name);
      return true;
    }
  }
}
