/*
 * A uniquely named content processor whose Process takes the content together with a rule-driven
 * context that carries rules.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRuleDrivenContentProcessor.cs#3 $

namespace Velnelin.Core {
	public interface IRuleDrivenContentProcessor : IContentProcessor, IUniqueNamedItem {
		void Process(IContent content, IRuleDrivenContentProcessorContext context);
	}
}
#endregion
