/*
 * Holds a writer lock on the given ReaderWriterLock from construction until Dispose, for use in a
 * using block.
 */
using System;
using System.Threading;

namespace Velnelin.Core
{
	public struct ScopedWriteLock : IDisposable
	{

		private readonly ReaderWriterLock lock_;
		
		public ScopedWriteLock(ReaderWriterLock rwLock)
		{
			lock_ = rwLock;
			// A timeout of -1 waits indefinitely.
			lock_.AcquireWriterLock(-1);
		}

		public void Dispose()
		{
			lock_.ReleaseWriterLock();
		}
	}
}
