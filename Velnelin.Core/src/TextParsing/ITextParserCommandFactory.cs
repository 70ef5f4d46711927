namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an implementation of the text parser command factory.
	/// </summary>
	public interface ITextParserCommandFactory
	{
		/// <summary>
		/// Registers the command prototype.
		/// </summary>
		/// <param name="prototype">A command instance that will be cloned
		/// when this factory is called upon to create a new instance of the
		/// command.</param>
		void Register(ITextParserCommand prototype);

		/// <summary>
		/// Creates an instance of the particular command.
		/// </summary>
		/// <param name="commandName">Command name.</param>
		/// <returns>An new command instance.</returns>
		ITextParserCommand CreateCommand(string commandName);
	}
}
