using System.Collections.Generic;

namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Denotes an interface of the parse results container.
	/// </summary>
	public interface ITextParseResults
	{
		/// <summary>
		/// Declares a required variable.
		/// </summary>
		/// <param name="variableName">Name of the variable.</param>
		void DeclareRequiredVariable(string variableName);

		/// <summary>
		/// Assigns a variable with a new text.
		/// </summary>
		/// <param name="variableName">Name of the variable.</param>
		/// <param name="value">Text data.</param>
		void AssignVariable(string variableName, string value);

		/// <summary>
		/// Appends a variable with new text.
		/// </summary>
		/// <param name="variableName">Name of the variable.</param>
		/// <param name="value">Text data.</param>
		void AppendVariable(string variableName, string value);

		/// <summary>
		/// Gets a collection of variables
		/// </summary>
		IDictionary<string, IList<string>> VariableValues { get; }

		/// <summary>
		/// Gets a collection of variables with their custom descriptions.
		/// </summary>
		IDictionary<string, string> RequiredVariables { get; }

		/// <summary>
		/// Gets a value indicating whether all required variables have been parsed.
		/// </summary>
		bool ParsedAllRequiredVariables { get; }

		/// <summary>
		/// Gets info about an event that can be associated with results.
		/// </summary>
		ITopicEventParseInfo EventInfo { get; }

		/// <summary>
		/// Gets info about an item that can be associated with results.
		/// </summary>
		ITopicEventItemParseInfo ItemInfo { get; }
	}
}
