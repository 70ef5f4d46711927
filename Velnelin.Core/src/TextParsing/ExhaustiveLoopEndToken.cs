namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Token that marks the end of an exhaustive loop (')'); it carries nothing but its token type.
	/// </summary>
	public sealed class ExhaustiveLoopEndToken : TokenBase
	{
		public ExhaustiveLoopEndToken() : base(TokenType.ExhaustiveLoopEnd)
		{
		}
	}
}
