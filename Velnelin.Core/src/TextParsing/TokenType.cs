namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides a list of the supported token types.
	/// </summary>
	public enum TokenType
	{
		/// <summary>
		/// Denotes a text token type.
		/// </summary>
		Text,

		/// <summary>
		/// Denotes a command token type.
		/// </summary>
		Command,

		/// <summary>
		/// Denotes a comment token type.
		/// </summary>
		Comment,

		/// <summary>
		/// Denotes a "loop begin" token type.
		/// </summary>
		LoopStart,

		/// <summary>
		/// Denotes a "loop end" token type.
		/// </summary>
		LoopEnd,

		/// <summary>
		/// Denotes an "exhaustive loop begin" token type.
		/// </summary>
		ExhaustiveLoopStart,

		/// <summary>
		/// Denotes an "exhaustive loop end" token type.
		/// </summary>
		ExhaustiveLoopEnd,

		/// <summary>
		/// Denotes an "optional sequence begin" token type.
		/// </summary>
		OptionalSequenceBegin,

		/// <summary>
		/// Denotes an "optional sequence end" token type.
		/// </summary>
		OptionalSequenceEnd,

		/// <summary>
		/// Denotes a "padded block" token type ('|', opening and closing the block).
		/// </summary>
		PaddedBlock
	}
}
