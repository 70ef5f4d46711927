/*
 * Token that marks the start of an exhaustive loop; it carries nothing but its token type.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class ExhaustiveLoopStartToken : TokenBase
    {
		public ExhaustiveLoopStartToken() : base(TokenType.ExhaustiveLoopStart)
		{
		}
    }
}
