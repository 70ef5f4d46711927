namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the text parser context.
	/// </summary>
	public interface ITextParserContext
	{
		/// <summary>
		/// Gets the text scanner.
		/// </summary>
		ITextScanner Scanner { get; }

		/// <summary>
		/// Gets the text stack.
		/// </summary>
		ITextStack Stack { get; }

		/// <summary>
		/// Gets the text logger.
		/// </summary>
		ITextParserLogger Logger { get; }

		/// <summary>
		/// Gets the text results container.
		/// </summary>
		ITextParseResults Results { get; }
	}
}
