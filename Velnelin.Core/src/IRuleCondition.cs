#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRuleCondition.cs#7 $

namespace Velnelin.Core {
	/// <summary>
	///		Represents a message rule test.
	/// </summary>
	public interface IRuleCondition : IRulePart {
		new IRuleCondition CreatePrototype();
		/// <summary>
		/// Takes the same content and context as IRuleAction.Execute, so one context serves every
		/// part of a rule.
		/// </summary>
		bool Evaluate(IContent content, IRuleDrivenContentProcessorContext context);
	}
}
#endregion
