/*
 * Represents one folder of a message store as a node in a tree. It keeps the folder's type, name
 * and entry ID, and a list of child CFolder objects that it owns and disposes. Disposal walks down
 * the tree: Cleanup disposes each child, which disposes its own children, and then the list is
 * emptied. Two private helpers support this. One copies string property values out of a native
 * property array into an address object. The other counts how often each message recipient is
 * seen.
 */
using System;
using System.Collections.Generic;
using Velnelin.Core;
using System.Runtime.InteropServices;

namespace MAPILib
{
    /// <summary>
    /// A mapi folder.
    /// </summary>
    public unsafe partial class CFolder : IDisposable
    {
        /// <summary>
        /// Entry ID of this folder; on the explicit Dispose path it is disposed after the
        /// subfolders, and the finalizer disposes it alone.
        /// </summary>
        private readonly BinaryEntryID folderId_;
        private FolderType type_;
        private string name_;
        private List<CFolder> folders_;
        private uint cachedMessageCount_;
        private bool cachedTheCount_;
        private CStore store_;

        /// <summary>
        /// Dispose safely.
        /// </summary>
        ~CFolder()
        {
            // Runs only when the object is finalized without an earlier Dispose call; passing
            // false means only the entry ID is released and the subfolders are left alone.
            Dispose(false);
        }

        /// <summary>
        /// Dispose the subfolders and empty the list.
        /// </summary>
        private void Cleanup()
        {
            // Each subfolder is disposed and its slot is set to null before the list is cleared,
            // and a null slot is skipped rather than disposed; on an empty list the loop does
            // nothing.
            for (int i = 0; i < folders_.Count; i++)
            {
                IDisposable folder = folders_[i];
                if (folder != null)
                {
                    folder.Dispose();
                }
                folders_[i] = null;
            }
            folders_.Clear();
        }
        
        /// <summary>
        /// The type of the folder.
        /// </summary>
        public FolderType Type
        {
            get
            {
                return type_;
            }
        }

        /// <summary>
        /// The name of the folder.
        /// </summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>
        /// The subfolders within this folder.
        /// </summary>
        public IList<CFolder> Folders
        {
            get
            {
                // Returns the live list rather than a copy, so folders that callers add or remove
                // change what Cleanup will dispose.
                return folders_;
            }
        }

        /// <summary>
        /// Fill an address with the given information.
        /// </summary>
        /// <param name="address">The address to fill.</param>
        /// <param name="props">The props containing the info.</param>
        /// <param name="streetTag">The tag for the street.</param>
        /// <param name="streetIndex">The index of the street.</param>
        /// <param name="cityTag">The tag for the city.</param>
        /// <param name="cityIndex">The index of the city.</param>
        /// <param name="stateTag">The tag for the state.</param>
        /// <param name="stateIndex">The index of the state.</param>
        /// <param name="zipTag">The tag for the zip.</param>
        /// <param name="zipIndex">The index of the zip.</param>
        /// <param name="countryTag">The tag for the country.</param>
        /// <param name="countryIndex">The index of the country.</param>
        private void FillAddress(Velnelin.Core.Contacts.IAddress address, _SPropValue* props, uint streetTag, int streetIndex, 
            uint cityTag, int cityIndex, uint stateTag, int stateIndex, uint zipTag, int zipIndex, 
            uint countryTag, int countryIndex)
        {
            // Each index selects an entry in the native property array; for example, index 3
            // reads the fourth entry. A field is written only when that entry's
            // tag equals the expected tag, so a missing or differently tagged property leaves the
            // address field unchanged.
            _SPropValue* streetProp = props + streetIndex;
            if (streetProp->ulPropTag == streetTag)
            {
                // The native character string is copied into a new managed string, so the address
                // keeps no pointer into the property array.
                address.Street = new string(streetProp->Value.lpszA);
            }

            _SPropValue* cityProp = props + cityIndex;
            if (cityProp->ulPropTag == cityTag)
            {
                address.City = new string(cityProp->Value.lpszA);
            }

            _SPropValue* stateProp = props + stateIndex;
            if (stateProp->ulPropTag == stateTag)
            {
                address.State = new string(stateProp->Value.lpszA);
            }

            _SPropValue* zipProp = props + zipIndex;
            if (zipProp->ulPropTag == zipTag)
            {
                address.Zip = new string(zipProp->Value.lpszA);
            }

            _SPropValue* countryProp = props + countryIndex;
            if (countryProp->ulPropTag == countryTag)
            {
                address.Country = new string(countryProp->Value.lpszA);
            }
        }       

        /// <summary>
        /// Add a recipient to the list.
        /// </summary>
        /// <param name="col">The collection  of recipients.</param>
        /// <param name="r">The recipient to add.</param>
        private void AddRecipient(Dictionary<Velnelin.Core.MessageRecipient, int> col, Velnelin.Core.MessageRecipient r)
        {
            // TryGetValue leaves numTimes at zero for a recipient not yet in the dictionary, so
            // the first call stores 1 and a second call with an equal recipient stores 2; equality
            // follows the recipient type's own equality rules.
            int numTimes = 0;
            col.TryGetValue(r, out numTimes);
            numTimes++;
            col[r] = numTimes;
        }
        
        #region resource clean up
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                try
                {
                    // Subfolders go first; the finally block makes sure the entry ID is still
                    // disposed even if disposing a subfolder throws.
                    Cleanup();
                }
                finally
                {
                    // get rid of unmanaged resources
                    folderId_.Dispose();
                }
            }
            else
            {
                // get rid of unmanaged resources
                folderId_.Dispose();
            }
        }

        /// <summary>
        /// Dispose any resources.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization after the explicit call keeps the finalizer from disposing
            // the entry ID again later.
            Dispose(true);

            // Tell the GC that the Finalize process no longer needs 
            // to be run for this object.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
