/*
 * Wraps an abortable async result and forwards Abort and all IAsyncResult members to it. It also
 * carries the IAsyncEndImplementor that started the operation, so code holding only this result
 * can reach the matching EndOperation.
 */
namespace Velnelin.Providers.Transport.RSS 
{
	/// <summary>
	/// Wrapper for async results allowing us to substitute asynchronous
	/// operations.
	/// </summary>
	internal class TransportAsyncResult : Velnelin.Core.IAbortableAsyncResult
	{
		private Velnelin.Core.IAbortableAsyncResult result_;
		private IAsyncEndImplementor impl_;
		public TransportAsyncResult(Velnelin.Core.IAbortableAsyncResult result, IAsyncEndImplementor impl)
		{
			result_ = result;
			impl_ = impl;
		}

		public Velnelin.Core.IAbortableAsyncResult Result
		{
			get
			{
				return result_;
			}
		}
		public IAsyncEndImplementor AsyncEndImplementor
		{
			get
			{
				return impl_;
			}
		}

		#region IAbortableAsyncResult Members

		public void Abort(object abortState)
		{
			result_.Abort(abortState);
		}

		#endregion

		#region IAsyncResult Members

		public object AsyncState
		{
			get
			{
				return result_.AsyncState;
			}
		}

		public System.Threading.WaitHandle AsyncWaitHandle
		{
			get
			{
				return result_.AsyncWaitHandle;
			}
		}

		public bool CompletedSynchronously
		{
			get
			{
				return result_.CompletedSynchronously;
			}
		}

		public bool IsCompleted
		{
			get
			{
				return result_.IsCompleted;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes the inner result and drops the implementor reference, so AsyncEndImplementor
		/// returns null afterwards.
		/// </summary>
		public void Dispose()
		{
			result_.Dispose();
			impl_ = null;
		}

		#endregion
	}
}
