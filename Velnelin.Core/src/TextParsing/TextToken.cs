/*
 * Token of type Text carrying a string that is checked to be non-null.
 */
namespace Velnelin.Core.TextParsing
{
	public sealed class TextToken : TokenBase
	{
		public readonly string Text;

		public TextToken(string text) : base(TokenType.Text)
		{
			Text = Utility.NotNull<string>(text, "text");
		}
	}
}
