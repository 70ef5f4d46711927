namespace Velnelin.Core.Rules
{
	/// <summary>
	/// A group a related rule actions and conditions
	/// </summary>
	/// <remarks>Each rule part is identified by it's content type and direction</remarks>
	public interface IRulePartProvider
	{
		// Data members
		/// <summary>Rule parts conditions</summary>
		IRuleConditionCollection Conditions { get; }

		/// <summary>Rule parts actions</summary>
		IRuleActionCollection Actions { get; }

		/// <summary>Rule parts exceptions</summary>
		IRuleConditionCollection Exceptions { get; }
	}
}
