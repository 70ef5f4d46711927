/*
 * Async result whose pending operation can be aborted, passing caller state, and disposed.
 */
using System;

namespace Velnelin.Core {
	public interface IAbortableAsyncResult : IAsyncResult, IDisposable {
		void Abort(object abortState);
	}
}
