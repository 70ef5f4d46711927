namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Token that marks the start of a loop ('{'); it carries nothing but its token type.
	/// </summary>
	public sealed class LoopStartToken : TokenBase
	{
		public LoopStartToken() : base(TokenType.LoopStart)
		{
		}
	}
}
