/*
 * Delegate types for a synchronous operation body that returns a typed result from packed
 * arguments and a control, and for its abort handler.
 */
namespace Velnelin.Core {
	public delegate OperationAbortedException SyncOperationAbortEventHandler<ArgType>(ArgType syncOperationUserArgs, object abortState);

	public delegate ResultType SyncOperationEventHandler<ResultType, ArgType>(ArgType packedUserArgs, IAsyncOperationControl control);
}
