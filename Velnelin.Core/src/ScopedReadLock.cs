using System;
using System.Threading;

namespace Velnelin.Core
{
/// <summary>
/// Convenience when using a ReaderWriterLock as a read lock.
/// </summary>
public struct ScopedReadLock : IDisposable
{
	/// <summary>
	/// Blocks without timeout until the reader lock is taken; use in a using block so Dispose
	/// releases it exactly once.
	/// </summary>
	public ScopedReadLock(ReaderWriterLock rwLock)
	{
		lock_ = rwLock;
		lock_.AcquireReaderLock(-1);
	}
	
	// IDisposable
	public void Dispose()
	{
		// Being a struct, a copy shares the same lock; disposing two copies releases the reader
		// lock twice.
		lock_.ReleaseReaderLock();
	}
	
	private readonly ReaderWriterLock lock_;
}

} // Velnelin.Core
