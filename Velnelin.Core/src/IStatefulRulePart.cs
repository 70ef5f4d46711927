namespace Velnelin.Core {
	/// <summary>
	/// Summary description for IStatefulRulePart.
	/// </summary>
	public interface IStatefulRulePart : IRulePart {
		// Rule part is allowed to keep state, but must persist state in state container
		object State { get; set; }
		string GetStatefulDescription(string currentDescription);
		/// <summary>
		/// Lets the part check its State before the rule is used.
		/// </summary>
		bool ValidateState();
	}
}
