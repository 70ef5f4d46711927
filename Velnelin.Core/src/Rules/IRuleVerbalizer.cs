namespace Velnelin.Core.Rules
{
	/// <summary>
	/// Implements rules verbalization
	/// </summary>
	/// <remarks>
	/// Verbalizer can do only one rule verbalization and
	/// rules verbalizer is garbage collectable object
	/// </remarks>
	public interface IRuleVerbalizer
	{
		/// <summary>
		/// Rule direction
		/// </summary>
		/// <remarks>This property must be set at first</remarks>
		ContentDirection RuleDirection { set; }

		/// <summary>
		/// Enables/disables condition
		/// </summary>
		/// <param name="condition">Condition</param>
		void ToggleCondition(IRuleCondition condition);

		/// <summary>
		/// Enables/disables action
		/// </summary>
		/// <param name="action">Action</param>
		void ToggleAction(IRuleAction action);

		/// <summary>
		/// Enables/disables exception
		/// </summary>
		/// <param name="exception">Exception</param>
		void ToggleException(IRuleCondition exception);
	}
}
