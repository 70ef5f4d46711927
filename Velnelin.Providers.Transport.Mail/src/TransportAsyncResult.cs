/*
 * Wraps the base asynchronous result of an operation together with the object that can end it.
 * Abort, state, wait handle and completion flags are forwarded unchanged to the wrapped result, so
 * callers observe the same operation through the wrapper.
 */
using System;
using System.Threading;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for TransportAsyncResult.
	/// </summary>
	internal class TransportAsyncResult : IAbortableAsyncResult 
	{
        IAbortableAsyncResult result_;
        /// <summary>
        /// Implementor that owns the operation, exposed so that a caller holding only this result
        /// can reach it.
        /// </summary>
        IAsyncEndImplementor impl_;

        public TransportAsyncResult(IAbortableAsyncResult result, IAsyncEndImplementor impl)
		{
            result_ = result;
            impl_   = impl;
		}

        public IAbortableAsyncResult Result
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

        #region Implementation of IAbortableAsyncResult

        public void Abort(object abortState) 
        {
            result_.Abort(abortState);
        }

        #endregion
 
        #region Implementation of IAsyncResult

        public object AsyncState 
        {
            get 
            { 
                return result_.AsyncState; 
            }
        }
    
        public WaitHandle AsyncWaitHandle 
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
        /// Disposes the wrapped result and drops the implementor reference, after which
        /// AsyncEndImplementor returns null.
        /// </summary>
        public void Dispose()
        {
            result_.Dispose();
            impl_ = null;
        }

        #endregion
    }
}
