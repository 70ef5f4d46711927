using System;
using System.Threading;

namespace Velnelin.Core {
	/// <summary>
	/// Runs a synchronous operation on a worker thread behind the Begin/End pattern. The operation
	/// polls its control for an abort and may register a handler that an Abort call invokes (for
	/// example to interrupt a blocking socket call). The callback runs on the worker thread once the
	/// operation is done.
	/// </summary>
	public abstract class AsyncPatternBase<ResultType, ArgType> {
		protected IAbortableAsyncResult Begin( SyncOperationEventHandler<ResultType, ArgType> operation, ArgType args, WaitCallback callback, object state ) {
			Utility.EnsureNotNull( operation, "operation" );
			AsyncOperation op = new AsyncOperation( state );
			Thread worker = new Thread( delegate() { op.Run( operation, args, callback ); } );
			worker.IsBackground = true;
			worker.Name = GetType().Name;
			worker.Start();
			return op;
		}

		/// <summary>
		/// Waits for the operation and returns its result; an exception the operation threw is
		/// thrown again here.
		/// </summary>
		protected ResultType End( IAbortableAsyncResult result ) {
			AsyncOperation op = result as AsyncOperation;
			if ( op == null )
				throw new ArgumentException( "The result was not returned by Begin", "result" );
			if ( !op.IsCompleted )
				op.AsyncWaitHandle.WaitOne();
			if ( op.Error != null )
				throw new System.Reflection.TargetInvocationException( op.Error.Message, op.Error );
			return op.Result;
		}

		private sealed class AsyncOperation : IAbortableAsyncResult, IAsyncOperationControl {
			private readonly object state_;
			private readonly ManualResetEvent done_ = new ManualResetEvent( false );
			private volatile bool completed_;
			private volatile bool shouldAbort_;
			private OperationAbortHandler abortHandler_;
			private object abortCookie_;
			private ResultType result_;
			private Exception error_;

			public AsyncOperation( object state ) {
				state_ = state;
			}

			public ResultType Result {
				get { return result_; }
			}

			public Exception Error {
				get { return error_; }
			}

			public void Run( SyncOperationEventHandler<ResultType, ArgType> operation, ArgType args, WaitCallback callback ) {
				try {
					result_ = operation( args, this );
				} catch ( Exception ex ) {
					BugTracker.Logger.ErrorFormat( "Exception caught: {0}", ex.ToString() );
					error_ = ex;
				}
				lock ( this ) {
					abortHandler_ = null;
					abortCookie_ = null;
				}
				completed_ = true;
				done_.Set();
				if ( callback != null )
					callback( state_ );
			}

			#region IAsyncOperationControl

			public bool ShouldAbort {
				get { return shouldAbort_; }
			}

			public void SetAbortCompletionHandler( OperationAbortHandler handler, object cookie ) {
				lock ( this ) {
					abortHandler_ = handler;
					abortCookie_ = cookie;
				}
			}

			#endregion

			#region IAbortableAsyncResult

			public void Abort( object abortState ) {
				OperationAbortHandler handler;
				object cookie;
				lock ( this ) {
					shouldAbort_ = true;
					handler = abortHandler_;
					cookie = abortCookie_;
				}
				if ( handler != null )
					handler( cookie );
			}

			public object AsyncState {
				get { return state_; }
			}

			public WaitHandle AsyncWaitHandle {
				get { return done_; }
			}

			public bool CompletedSynchronously {
				get { return false; }
			}

			public bool IsCompleted {
				get { return completed_; }
			}

			public void Dispose() {
				done_.Close();
			}

			#endregion
		}
	}
}
