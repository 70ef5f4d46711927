/*
 * Collects what a text parse produced: a list of values for each variable name, the set of
 * variable names that must be found, and event and item parse info. AssignVariable adds a new
 * value, and AppendVariable extends the latest one. ParsedAllRequiredVariables compares the
 * declared names with the names that have values.
 */
using System.Collections.Generic;

namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an implementation of the <see cref="ITextParseResults"/>.
	/// </summary>
	public sealed class TextParseResults : ITextParseResults
	{
		#region Constructors

		/// <summary>
		/// Constructs a <see cref="TextParseResults"/>.
		/// </summary>
		public TextParseResults()
		{
			// properties
			variableValues_ = new Dictionary<string, IList<string>>();
			requiredVariables_ = new Dictionary<string,string>();
			eventInfo_ = new TopicEventParseInfo();
			itemInfo_ = new TopicEventItemParseInfo();
		}

		#endregion
		
		#region Public Methods

		/// <summary>
		/// Declares a required variable, just by name.
		/// </summary>
		public void DeclareRequiredVariable(string variableName)
		{
			Utility.EnsureNotNull(variableName, "variableName");
			// Only the key matters, and the stored value is always null. Declaring the same name
			// again just rewrites the entry.
			requiredVariables_[variableName] = null;
		}

		/// <summary>
		/// Assigns the supplied variable the specified value, overwriting the current value, if any.
		/// </summary>
		public void AssignVariable(string variableName, string value)
		{
			Utility.EnsureNotNull(variableName, "variableName");
			Utility.EnsureNotNull(value, "value");

			// A variable's list is created on its first assignment. Each call adds the value as a
			// new last entry, and earlier values stay in the list.
			IList<string> values = null;
			if (variableValues_.TryGetValue(variableName, out values) == false)
			{
				values = new List<string>();
				variableValues_.Add(variableName, values);
			}
			values.Add(value);
		}

		/// <summary>
		/// Appends to the variable's value the specified append string.
		/// </summary>
		public void AppendVariable(string variableName, string value)
		{
			Utility.EnsureNotNull(variableName, "variableName");
			Utility.EnsureNotNull(value, "value");

			IList<string> values = null;
			if (variableValues_.TryGetValue(variableName, out values) == false)
			{
				// The first append to an unknown variable acts like an assignment and starts the
				// list with this value.
				values = new List<string>();
				variableValues_.Add(variableName, values);
				values.Add(value);
			}
			else
			{
				// Later appends extend the last entry with a single space between the parts, so
				// appending "b" to ["x", "a"] gives ["x", "a b"].
				int index = values.Count - 1;
				string current = (string) values[index];
				values[index] = (current + ' ') + value;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the map of variable values.
		/// </summary>
		public IDictionary<string, IList<string>> VariableValues
		{
			get { return variableValues_; }
		}

		/// <summary>
		/// Gets the map of required variables.
		/// </summary>
		public IDictionary<string, string> RequiredVariables
		{
			get { return requiredVariables_; }
		}

		/// <summary>
		/// Gets whether all <see cref="RequiredVariables"/> were parsed.
		/// </summary>
		public bool ParsedAllRequiredVariables
		{
			get
			{
				// A required name counts as parsed once it has any list entry, whatever the values
				// are. With no required names, the result is true.
				foreach (string requiredName in requiredVariables_.Keys)
				{
					IList<string> value = null;
					if (variableValues_.TryGetValue(requiredName, out value) == false)
						return false;
				}
				return true;
			}
		}

		#endregion
	
		#region ITextParseResults Members

		/// <summary>
		/// Gets the <see cref="ITopicEventParseInfo"/> for the parse.
		/// </summary>
		ITopicEventParseInfo ITextParseResults.EventInfo
		{
			get { return eventInfo_; }
		}

		/// <summary>
		/// Gets the <see cref="ITopicEventItemParseInfo"/> for the parse.
		/// </summary>
		ITopicEventItemParseInfo ITextParseResults.ItemInfo
		{
			get { return itemInfo_; }
		}

		#endregion

		/// <summary>
		/// Gets the <see cref="TopicEventParseInfo"/> for the parse.
		/// </summary>
		public TopicEventParseInfo EventInfo
		{
			get { return eventInfo_; }
		}

		/// <summary>
		/// Gets the <see cref="TopicEventItemParseInfo"/> for the parse.
		/// </summary>
		public TopicEventItemParseInfo ItemInfo
		{
			get { return itemInfo_; }
		}

		#region Private Data Members

		private Dictionary<string, IList<string>>		variableValues_;
		private Dictionary<string, string>				requiredVariables_;
		private TopicEventParseInfo						eventInfo_;
		private TopicEventItemParseInfo					itemInfo_;

		#endregion
	}
}
