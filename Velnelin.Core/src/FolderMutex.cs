using System;
using System.Threading;

namespace Velnelin.Core
{
    /// <summary>
    /// Reader/writer lock of one folder: any number of threads may enumerate its items at once,
    /// while an update holds it alone. A thread holding the update lock may enumerate and update
    /// again (calls nest); a thread that only enumerates must not start an update inside.
    /// </summary>
    public sealed class FolderMutex : IFolderMutex
    {
        private readonly IFolder folder_;
        private readonly ReaderWriterLock lock_ = new ReaderWriterLock();

        public FolderMutex(IFolder folder)
        {
            folder_ = Utility.NotNull(folder, "folder");
        }

        public void BeginEnumeration()
        {
            lock_.AcquireReaderLock(Timeout.Infinite);
        }

        public void EndEnumeration()
        {
            lock_.ReleaseReaderLock();
        }

        public void BeginUpdate()
        {
            lock_.AcquireWriterLock(Timeout.Infinite);
        }

        public void EndUpdate()
        {
            lock_.ReleaseWriterLock();
        }

        /// <summary>
        /// Holds the enumeration lock of a folder until disposed.
        /// </summary>
        public sealed class ScopedEnumeration : IDisposable
        {
            private IFolderMutex mutex_;

            public ScopedEnumeration(IFolderMutex mutex)
            {
                mutex_ = Utility.NotNull(mutex, "mutex");
                mutex_.BeginEnumeration();
            }

            public void Dispose()
            {
                // A second Dispose releases nothing.
                if (mutex_ != null)
                {
                    mutex_.EndEnumeration();
                    mutex_ = null;
                }
            }
        }

        /// <summary>
        /// Holds the update lock of a folder until disposed.
        /// </summary>
        public sealed class ScopedUpdate : IDisposable
        {
            private IFolderMutex mutex_;

            public ScopedUpdate(IFolderMutex mutex)
            {
                mutex_ = Utility.NotNull(mutex, "mutex");
                mutex_.BeginUpdate();
            }

            public void Dispose()
            {
                if (mutex_ != null)
                {
                    mutex_.EndUpdate();
                    mutex_ = null;
                }
            }
        }
    }
}
