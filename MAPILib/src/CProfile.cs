/*
 * A named profile that owns a list of stores. CreateStore makes each store and adds it to the
 * list, passing the profile in so the store can refer back to it. Disposing or finalizing the
 * profile disposes every store in the list and then empties the list. The profile also keeps a
 * reference to its profile manager and an encrypted flag set by callers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MAPILib
{
    /// <summary>
    /// A mapi profile containing multiple stores.
    /// </summary>
    public class CProfile : IDisposable
    {
        private string name_;
        private bool encrypted_;
        private List<CStore> stores_;
        private CProfileManager profileManager_;

        /// <summary>
        /// Create a profile.
        /// </summary>
        /// <param name="name">The name of the profile.</param>
        /// <param name="profileManager">The manager owning this profile.</param>
        internal CProfile(string name, CProfileManager profileManager)
        {
            // The store list starts empty, so Cleanup and the Stores property never see a null
            // list.
            name_ = name;
            stores_ = new List<CStore>();
            profileManager_ = profileManager;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CProfile()
        {
            // Finalization runs the same Cleanup as Dispose, so stores still in the list are
            // disposed from here too.
            Dispose(false);
        }

        /// <summary>
        /// Dispose the stores and empty the list.
        /// </summary>
        private void Cleanup()
        {
            // Stores are disposed in list order, and each slot is set to null before the list is
            // cleared; a null entry is skipped.
            for (int i = 0; i < stores_.Count; i++)
            {
                IDisposable store = stores_[i];
                if (store != null)
                {
                    store.Dispose();
                }
                stores_[i] = null;
            }
            stores_.Clear();
        }

        /// <summary>
        /// The name of the profile.
        /// </summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>
        /// Whether this profile is encrypted.
        /// </summary>
        public bool Encrypted
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)] 
            get
            {
                return encrypted_;
            }
            [param:MarshalAsAttribute(UnmanagedType.U1)] 
            set
            {
                encrypted_ = value;
            }
        }

        /// <summary>
        /// Create a store for this profile.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <returns>The created store.</returns>
        public CStore CreateStore(string storeName)
        {
            // The new store gets this profile as its owner and joins the list, so it is disposed
            // together with the profile; calling this twice with the same name gives two separate
            // stores.
            CStore store = new CStore(storeName, this);
            stores_.Add(store);
            return store;
        }

        /// <summary>
        /// Gets the stores that exist in this profile.
        /// </summary>
        public IList<CStore> Stores
        {
            get
            {
                // Returns the live list, so a store added through it is also disposed by Cleanup,
                // while one removed from it is not.
                return stores_;
            }
        }

        /// <summary>
        /// The profile mananger managing this profile.
        /// </summary>
        public CProfileManager ProfileManager
        {
            get
            {
                return profileManager_;
            }
        }

        #region resource clean up
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches do the same work, because the shown fields of the profile hold only
            // managed objects and no native handle.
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
            Dispose(true);

            // Tell the GC that the Finalize process no longer needs 
            // to be run for this object.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
