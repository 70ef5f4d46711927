/*
 * Overloads BeginProcess for a rule-driven context; its EndProcess matches the inherited
 * signature, so one public method satisfies both.
 */
using System.Threading;

namespace Velnelin.Core {
	public interface IAsyncRuleDrivenContentProcessor : IAsyncContentProcessor {
		IAbortableAsyncResult BeginProcess( IContent content, IRuleDrivenContentProcessorContext context, WaitCallback callback, object callbackState );
		void EndProcess( IAbortableAsyncResult result );
	}
}
