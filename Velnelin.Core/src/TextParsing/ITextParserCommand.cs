namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the text parser command.
	/// </summary>
	public interface ITextParserCommand
	{
		/// <summary>
		/// Gets the name of this command.
		/// </summary>
		string CommandName { get; }

		/// <summary>
		/// Creates the command prototype.
		/// </summary>
		/// <returns>A new command instance.</returns>
		ITextParserCommand CreatePrototype();

		/// <summary>
		/// Executes the text parser command.
		/// </summary>
		/// <param name="context">The text parser context.</param>
		/// <returns>True if success, false otherwise.</returns>
		bool Execute(ITextParserContext context);
	}
}
