namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the text scanner.
	/// </summary>
	public interface ITextScanner
	{
		/// <summary>
		/// Gets or sets the scanner position.
		/// </summary>
		IScannerPosition Position { get; set; }

		/// <summary>
		/// Gets a value indicating whether the scanner is
		/// positioned at the end of the stream.
		/// </summary>
		bool AtEnd { get; }

		/// <summary>
		/// Looks at the current character.
		/// </summary>
		/// <returns>The current character or <see cref="Symbols.Null"/>
		/// if the scanner is at EOF.</returns>
		char Peek();

		/// <summary>
		/// Looks at the character at offset from the current location.
		/// </summary>
		/// <param name="offset">Offset from the current positon</param>
		/// <returns>The current character or <see cref="Symbols.Null"/>
		/// if the scanner is at EOF.</returns>
		char Look(int offset);

		/// <summary>
		/// Reads the current character and advances the scanner to the next one.
		/// </summary>
		/// <returns>The current character or <see cref="Symbols.Null"/>
		/// if the scanner is at EOF.</returns>
		char Read();

		/// <summary>
		/// Skips the current character.
		/// </summary>
		void Skip();

		/// <summary>
		/// Skips the specified number of characters.
		/// </summary>
		/// <param name="count">Number of characters to skip.</param>
		void Skip(int count);

		/// <summary>
		/// Looks for a give text at the current position.
		/// </summary>
		/// <param name="text">Text to seek.</param>
		/// <returns>Offset at which the text begins or -1 if not found.</returns>
		int OffsetOf(string text);
	}
}
