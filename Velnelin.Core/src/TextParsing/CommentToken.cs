/*
 * A token holding the text of a comment. Its type is always Comment, and the text goes through
 * Utility.NotNull once, at construction.
 */
namespace Velnelin.Core.TextParsing
{
  /// <summary>
  /// Represents a comment token.
  /// </summary>
  public sealed class CommentToken : TokenBase
  {
    /// <summary>
    /// The comment that this instance represents.
    /// </summary>
    public readonly string Text;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="text"></param>
    public CommentToken(string text) : base(TokenType.Comment) {
      Text = Utility.NotNull<string>(text, "text");
    }
  }
}
