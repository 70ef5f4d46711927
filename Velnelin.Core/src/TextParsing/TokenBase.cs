/*
 * Base of all parser tokens: each token carries a TokenType that its subclass constructor fixes,
 * which can be read but never changed afterwards.
 */
using System;

namespace Velnelin.Core.TextParsing
{
  /// <summary>
  /// Base class for all token objects.
  /// </summary>
  public abstract class TokenBase {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="type"></param>
    protected TokenBase(TokenType type) {
      type_ = type;
    }

    /// <summary>
    /// Type of the token.
    /// </summary>
    public TokenType Type {
      get {
        return type_;
      }
    }

    private TokenType type_;
  }
}
