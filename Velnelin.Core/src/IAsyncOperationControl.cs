/*
 * An operation polls ShouldAbort and registers an abort-completion handler with a cookie.
 */
namespace Velnelin.Core {
	public interface IAsyncOperationControl {
		bool ShouldAbort { get; }
		void SetAbortCompletionHandler( OperationAbortHandler handler, object cookie );
	}
}
