/*
 * A copyable processing context that holds a collection of rules and one settable ActiveRule. Add
 * takes one rule at a time.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRuleDrivenContentProcessorContext.cs#3 $

namespace Velnelin.Core {
	public interface IRuleDrivenContentProcessorContext :
		IContentProcessorContext, ICopyable {
		void Add(IRule rule);
		IRuleCollection Rules { get; }
		IRule ActiveRule { get; set; }
	}
}
#endregion
