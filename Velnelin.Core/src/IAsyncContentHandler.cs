/*
 * Extends the async processor with a handler-context BeginProcess that returns a plain
 * IAsyncResult, which EndHandle completes.
 */
using System;
using System.Threading;

namespace Velnelin.Core {
	public interface IAsyncContentHandler : IAsyncContentProcessor {
		IAsyncResult BeginProcess( IContent content, IContentHandlerContext context, WaitCallback callback, object callbackState );
		void EndHandle( IAsyncResult result );
	}
}
