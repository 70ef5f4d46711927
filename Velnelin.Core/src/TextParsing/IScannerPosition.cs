namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the text scanner position.
	/// </summary>
	public interface IScannerPosition
	{
		/// <summary>
		/// Gets the current line index at which the
		/// text scanner is focused at.
		/// </summary>
		/// <remarks>
		/// Values start from 1.
		/// </remarks>
		int Line { get; }

		/// <summary>
		/// Gets the current column index at which the
		/// text scanner is focused at.
		/// </summary>
		/// <remarks>
		/// Values start from 1.
		/// </remarks>
		int Column { get; }
	}
}
