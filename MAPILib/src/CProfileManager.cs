/*
 * Loads the mail system's native library from a given path and keeps the profiles found there,
 * keyed by name. The constructor zeroes the library handle and every function pointer before
 * calling LoadStores, so any pointer that loading does not set stays zero. Dispose and the
 * finalizer both run the same Cleanup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Velnelin.Core;

namespace MAPILib
{
    /// <summary>
    /// Manages the mapi profiles.
    /// </summary>
    public unsafe partial class CProfileManager : IDisposable
    {
        /// <summary>
        /// Keyed by profile name, so two profiles with the same name cannot both be held.
        /// </summary>
        private Dictionary<string, CProfile> profiles_;
        private HINSTANCE__* lib_;

        /// <summary>
        /// Create a profile manager.
        /// </summary>
        /// <param name="libraryPath">The path of the dll for mapi.</param>
        public CProfileManager(string libraryPath)
        {
            profiles_ = new Dictionary<string, CProfile>();
            lib_ = (HINSTANCE__*)0;
            pMAPIAdminProfiles_ = (pMAPIAdminProfiles*)0;
            pMAPIUninitialize_ = (pMAPIUninitialize*)0;
            pMAPILogonEx_ = (pMAPILogonEx*)0;
            pMAPIFreeBuffer_ = (pMAPIFreeBuffer*)0;
            pRTFSync_ = (pRTFSync*)0;
            pWrapCompressedRTFStream_ = (pWrapCompressedRTFStream*)0;

            // Loading runs inside the constructor, so a failure surfaces as an exception from the
            // constructor and the caller receives no object to dispose.
            LoadStores(libraryPath);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CProfileManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// The profiles for this manager.
        /// </summary>
        public IDictionary<string, CProfile> Profiles
        {
            get
            {
                // Returns the live dictionary rather than a copy, so changes made through it are
                // what Cleanup later sees.
                return profiles_;
            }
        }

        #region resource clean up
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // get rid of unmanaged resources
                Cleanup();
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
            // Suppressing finalization after the explicit call keeps Cleanup from running a second
            // time from the finalizer.
            Dispose(true);

            // Tell the GC that the Finalize process no longer needs 
            // to be run for this object.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
