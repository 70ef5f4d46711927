/*
 * Holds one message store of a profile: its name, whether it is the default store, its folders,
 * native session and store pointers, and the entry IDs of nine standard folders from inbox to
 * tasks. Its owning CProfile creates it and disposes it. Disposing the store runs Cleanup and then
 * releases every entry ID, each in its own finally block so that a failure in one still lets the
 * rest be released. Other code in the library reaches the native store and the owning profile
 * through the internal members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MAPILib
{
    /// <summary>
    /// A mapi store.
    /// </summary>
    public unsafe partial class CStore : IDisposable
    {
        private CProfile profile_;
        private string name_;
        private bool default_;
        private List<CFolder> folders_;
        private IMAPISession* mapi_session_;
        private IMsgStore* mapi_msgstore_;
        private readonly BinaryEntryID eid_inbox_;
        private readonly BinaryEntryID eid_outbox_;
        private readonly BinaryEntryID eid_sent_;
        private readonly BinaryEntryID eid_deleted_;
        private readonly BinaryEntryID eid_calendar_;
        private readonly BinaryEntryID eid_contacts_;
        private readonly BinaryEntryID eid_journal_;
        private readonly BinaryEntryID eid_notes_;
        private readonly BinaryEntryID eid_tasks_;
        private bool got_eids_;

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CStore()
        {
            // Called during finalization; passing false means only Cleanup runs and the entry IDs
            // are not touched.
            Dispose(false);
        }

        /// <summary>
        /// The name of the store.
        /// </summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>
        /// Whether this is the default mapi store.
        /// </summary>
        public bool Default
        {
            // The attributes marshal the flag as a one-byte value for callers that cross into
            // native code.
            [return: MarshalAsAttribute(UnmanagedType.U1)] 
            get
            {
                return default_;
            }
            [param:MarshalAsAttribute(UnmanagedType.U1)] 
            set 
            {
                default_ = value;
            }
        }

        /// <summary>
        /// Get the folders in the store.
        /// </summary>
        public IList<CFolder> Folders
        {
            get
            {
                // Returns the live list rather than a copy, so changes made through it are visible
                // to the store.
                return folders_;
            }
        }
        
        internal IMsgStore* GetMessageStore()
        {
            // Returns the stored pointer as is, without making any call on the native object.
            return mapi_msgstore_;
        }

        internal CProfile Profile
        {
            get
            {
                return profile_;
            }
        }
        #region resource clean up
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                try
                {
                    // Cleanup runs first; the nested finally blocks make sure that every entry ID
                    // below is still disposed, even if Cleanup or an earlier Dispose call throws.
                    Cleanup();
                }
                finally
                {
                    // get rid of unmanaged resources
                    try
                    {
                        // Entry IDs are released in reverse of their declaration order, from tasks
                        // back to inbox. Each later release runs even if an earlier one throws; if
                        // several throw, the last exception thrown is the one that propagates.
                        eid_tasks_.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            eid_notes_.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                eid_journal_.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    eid_contacts_.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        eid_calendar_.Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            eid_deleted_.Dispose();
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                eid_sent_.Dispose();
                                            }
                                            finally
                                            {
                                                try
                                                {
                                                    eid_outbox_.Dispose();
                                                }
                                                finally
                                                {
                                                    eid_inbox_.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // get rid of unmanaged resources
                Cleanup();
            }
        }

        /// <summary>
        /// Dispose any resources.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization after the explicit call keeps the finalizer from running
            // Cleanup again.
            Dispose(true);

            // Tell the GC that the Finalize process no longer needs 
            // to be run for this object.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
