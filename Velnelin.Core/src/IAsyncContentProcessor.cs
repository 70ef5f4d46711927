/*
 * Begin/end pair for async content processing: BeginProcess takes a WaitCallback and state and
 * returns an abortable result for EndProcess.
 */
using System.Threading;

namespace Velnelin.Core {
	public interface IAsyncContentProcessor {
		IAbortableAsyncResult BeginProcess( IContent content, IContentProcessorContext context, WaitCallback callback, object callbackState );
		void EndProcess( IAbortableAsyncResult result );
	}
}
