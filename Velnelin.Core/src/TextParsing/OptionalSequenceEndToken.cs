/*
 * Token that carries only the TokenType.OptionalSequenceEnd marker and holds no text or other
 * data.
 */
namespace Velnelin.Core.TextParsing
{
    // --------------------------------------------------------------
    public sealed class OptionalSequenceEndToken : TokenBase
    {
        public OptionalSequenceEndToken()
            :
            base(TokenType.OptionalSequenceEnd)
        {
        }
    }
}
