/*
 * The loading half of the profile manager. LoadStores loads the MAPI dll, takes its entry points,
 * initializes MAPI, reads the profile table, and logs on to each profile without a dialog to list
 * its message stores; each store keeps the session and its own entry ID and is opened later by
 * the store itself. Cleanup disposes the profiles, uninitializes MAPI and unloads the dll.
 */
using System;
using System.Runtime.InteropServices;
using Velnelin.Core;

namespace MAPILib
{
    public unsafe partial class CProfileManager
    {
        private pMAPIAdminProfiles* pMAPIAdminProfiles_;
        private pMAPIUninitialize* pMAPIUninitialize_;
        private pMAPILogonEx* pMAPILogonEx_;
        private pMAPIFreeBuffer* pMAPIFreeBuffer_;
        private pRTFSync* pRTFSync_;
        private pWrapCompressedRTFStream* pWrapCompressedRTFStream_;
        private bool initialized_;

        /// <summary>
        /// Loads the MAPI dll and the profiles and stores it knows.
        /// </summary>
        /// <param name="libraryPath">The path of the dll for mapi.</param>
        private void LoadStores(string libraryPath)
        {
            lib_ = (HINSTANCE__*)MapiNative.LoadLibrary(libraryPath);
            if (lib_ == null)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error(), "Cannot load " + libraryPath);
            }

            IntPtr pMAPIInitialize = GetEntryPoint("MAPIInitialize");
            pMAPIAdminProfiles_ = (pMAPIAdminProfiles*)GetEntryPoint("MAPIAdminProfiles");
            pMAPIUninitialize_ = (pMAPIUninitialize*)GetEntryPoint("MAPIUninitialize");
            pMAPILogonEx_ = (pMAPILogonEx*)GetEntryPoint("MAPILogonEx");
            pMAPIFreeBuffer_ = (pMAPIFreeBuffer*)GetEntryPoint("MAPIFreeBuffer");
            // the RTF helpers are optional: without them bodies are read as stored
            pRTFSync_ = (pRTFSync*)MapiNative.GetProcAddress((IntPtr)lib_, "RTFSync");
            pWrapCompressedRTFStream_ = (pWrapCompressedRTFStream*)MapiNative.GetProcAddress((IntPtr)lib_, "WrapCompressedRTFStream");

            MapiNative.MAPIInitializeFn initialize = (MapiNative.MAPIInitializeFn)Marshal.GetDelegateForFunctionPointer(pMAPIInitialize, typeof(MapiNative.MAPIInitializeFn));
            MapiNative.Check(initialize(IntPtr.Zero));
            initialized_ = true;

            // the profile table lists the profile names
            MapiNative.MAPIAdminProfilesFn adminProfiles = (MapiNative.MAPIAdminProfilesFn)Marshal.GetDelegateForFunctionPointer((IntPtr)pMAPIAdminProfiles_, typeof(MapiNative.MAPIAdminProfilesFn));
            IntPtr profAdmin;
            MapiNative.Check(adminProfiles(0, out profAdmin));
            try
            {
                IntPtr table;
                MapiNative.Check(MapiNative.Method<MapiNative.GetTableFn>(profAdmin, MapiNative.IProfAdmin_GetProfileTable)(profAdmin, 0, out table));
                try
                {
                    MapiNative.QueryAllRows(table, new uint[] { MapiNative.PR_DISPLAY_NAME }, FreeBufferFunction, delegate(_SPropValue* props, uint count)
                    {
                        string name = MapiNative.GetString(props, MapiNative.PR_DISPLAY_NAME);
                        if ((name.Length != 0) && !profiles_.ContainsKey(name))
                        {
                            profiles_.Add(name, new CProfile(name, this));
                        }
                        return true;
                    });
                }
                finally
                {
                    MapiNative.Release(table);
                }
            }
            finally
            {
                MapiNative.Release(profAdmin);
            }

            foreach (CProfile profile in profiles_.Values)
            {
                LoadProfileStores(profile);
            }
        }

        /// <summary>
        /// Logs on to a profile and creates a store for every row of its message store table. A
        /// profile that needs a password or is broken keeps no stores.
        /// </summary>
        private void LoadProfileStores(CProfile profile)
        {
            MapiNative.MAPILogonExFn logon = (MapiNative.MAPILogonExFn)Marshal.GetDelegateForFunctionPointer((IntPtr)pMAPILogonEx_, typeof(MapiNative.MAPILogonExFn));
            IntPtr session;
            int hr = logon(IntPtr.Zero, profile.Name, null, MapiNative.MAPI_EXTENDED | MapiNative.MAPI_NEW_SESSION | MapiNative.MAPI_NO_MAIL | MapiNative.MAPI_EXPLICIT_PROFILE, out session);
            if (hr < 0)
            {
                BugTracker.Logger.ErrorFormat("Logon to MAPI profile {0} failed: 0x{1:X8}", profile.Name, hr);
                return;
            }
            try
            {
                IntPtr table;
                MapiNative.Check(MapiNative.Method<MapiNative.GetTableFn>(session, MapiNative.IMAPISession_GetMsgStoresTable)(session, 0, out table));
                try
                {
                    uint[] columns = new uint[] { MapiNative.PR_DISPLAY_NAME, MapiNative.PR_ENTRYID, MapiNative.PR_DEFAULT_STORE };
                    MapiNative.QueryAllRows(table, columns, FreeBufferFunction, delegate(_SPropValue* props, uint count)
                    {
                        if (MapiNative.Has(props + 1, MapiNative.PR_ENTRYID))
                        {
                            CStore store = profile.CreateStore(MapiNative.GetString(props, MapiNative.PR_DISPLAY_NAME));
                            store.Default = MapiNative.GetInt(props + 2, MapiNative.PR_DEFAULT_STORE, 0) != 0;
                            store.Attach((IMAPISession*)session, props[1].Value.bin.cb, props[1].Value.bin.lpb);
                        }
                        return true;
                    });
                }
                finally
                {
                    MapiNative.Release(table);
                }
            }
            catch (COMException x)
            {
                BugTracker.Logger.ErrorFormat("Caught exception: {0}", x.ToString());
            }
            finally
            {
                // every store holds a reference of its own
                MapiNative.Release(session);
            }
        }

        private IntPtr GetEntryPoint(string name)
        {
            IntPtr entryPoint = MapiNative.GetProcAddress((IntPtr)lib_, name);
            if (entryPoint == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(name);
            }
            return entryPoint;
        }

        /// <summary>
        /// MAPIFreeBuffer of the loaded dll, for memory MAPI hands out.
        /// </summary>
        internal MapiNative.MAPIFreeBufferFn FreeBufferFunction
        {
            get
            {
                return (MapiNative.MAPIFreeBufferFn)Marshal.GetDelegateForFunctionPointer((IntPtr)pMAPIFreeBuffer_, typeof(MapiNative.MAPIFreeBufferFn));
            }
        }

        /// <summary>
        /// Brings a message's plain text body up to date with its RTF body, where the dll offers
        /// RTFSync.
        /// </summary>
        internal void SyncBody(IntPtr message)
        {
            if (pRTFSync_ != null)
            {
                MapiNative.RTFSyncFn sync = (MapiNative.RTFSyncFn)Marshal.GetDelegateForFunctionPointer((IntPtr)pRTFSync_, typeof(MapiNative.RTFSyncFn));
                bool updated;
                sync(message, MapiNative.RTF_SYNC_RTF_CHANGED, out updated);
            }
        }

        /// <summary>
        /// Disposes the profiles, uninitializes MAPI and unloads the dll.
        /// </summary>
        private void Cleanup()
        {
            foreach (CProfile profile in profiles_.Values)
            {
                profile.Dispose();
            }
            profiles_.Clear();

            if (initialized_)
            {
                initialized_ = false;
                MapiNative.MAPIUninitializeFn uninitialize = (MapiNative.MAPIUninitializeFn)Marshal.GetDelegateForFunctionPointer((IntPtr)pMAPIUninitialize_, typeof(MapiNative.MAPIUninitializeFn));
                uninitialize();
            }

            pMAPIAdminProfiles_ = (pMAPIAdminProfiles*)0;
            pMAPIUninitialize_ = (pMAPIUninitialize*)0;
            pMAPILogonEx_ = (pMAPILogonEx*)0;
            pMAPIFreeBuffer_ = (pMAPIFreeBuffer*)0;
            pRTFSync_ = (pRTFSync*)0;
            pWrapCompressedRTFStream_ = (pWrapCompressedRTFStream*)0;

            if (lib_ != null)
            {
                MapiNative.FreeLibrary((IntPtr)lib_);
                lib_ = (HINSTANCE__*)0;
            }
        }
    }
}
