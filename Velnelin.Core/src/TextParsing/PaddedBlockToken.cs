namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Token that opens or closes a padded block ('|'); it carries nothing but its token type.
	/// </summary>
	public sealed class PaddedBlockToken : TokenBase
	{
		public PaddedBlockToken() : base(TokenType.PaddedBlock)
		{
		}
	}
}
