#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRuleAction.cs#7 $

namespace Velnelin.Core {
	/// <summary>
	///		Performs an action on a message.
	/// </summary>
	public interface IRuleAction : IRulePart  {
		new IRuleAction CreatePrototype();
		/// <summary>
		/// The context carries the rule collection and the ActiveRule, so an action can tell which
		/// rule fired it.
		/// </summary>
		void Execute(IContent content, IRuleDrivenContentProcessorContext context);
	}
}
#endregion
