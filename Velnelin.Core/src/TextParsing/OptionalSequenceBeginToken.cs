namespace Velnelin.Core.TextParsing
{
  /// <summary>
  /// Denotes the beginning of an optional sequence.
  /// </summary>
  /// <remarks>
  /// This type of token is immediately followed by either a regular sequence token
  /// (which terminates the optional sequence) or a sequence of tokens containing either tokens
  /// of regular sequences or tokens of optional sequences / alternation sets, followed by
  /// an optional sequence end token.
  /// </remarks>
  public sealed class OptionalSequenceBeginToken : TokenBase {
    /// <summary>
    /// Constructor.
    /// </summary>
    public OptionalSequenceBeginToken() : base(TokenType.OptionalSequenceBegin) {
    }
  }
}
