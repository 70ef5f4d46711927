namespace Velnelin.Core.TextParsing
{
	public sealed class LoopEndToken : TokenBase
	{
		/// <summary>
		/// Token marking the end of a loop, distinguished only by its token type.
		/// </summary>
		public LoopEndToken() : base(TokenType.LoopEnd)
		{
		}
	}
}
