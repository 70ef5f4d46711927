namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the text parser stack.
	/// </summary>
	public interface ITextStack
	{
		/// <summary>
		/// Peeks at the text on the top of the stack.
		/// </summary>
		/// <returns>Texts at the top of the stack.</returns>
		string Peek();

		/// <summary>
		/// REturns and removes texts on the top of the stack.
		/// </summary>
		/// <returns>Text at the top of the stack.</returns>
		string Pop();

		/// <summary>
		/// Pushes a new text on the top of the stack.
		/// </summary>
		/// <param name="text">Text to push.</param>
		void Push(string text);
	}
}
