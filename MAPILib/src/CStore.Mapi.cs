/*
 * The MAPI half of a store. The profile manager attaches the logon session and the store's entry
 * ID; the store itself is opened on first use, with the caller's window as parent of any dialog
 * (a password prompt, say). Opening reads the entry IDs of the standard folders, which give each
 * loaded folder its type. LoadFolders builds the folder tree under the store's top of personal
 * folders, then adds the search folders.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Velnelin.Core;

namespace MAPILib
{
    public unsafe partial class CStore
    {
        private BinaryEntryID eid_store_;

        /// <summary>
        /// Create a store.
        /// </summary>
        /// <param name="name">The name of the store.</param>
        /// <param name="owner">The profile owning this store.</param>
        internal CStore(string name, CProfile owner)
        {
            name_ = name;
            profile_ = owner;
            folders_ = new List<CFolder>();
            eid_store_ = new BinaryEntryID();
            eid_inbox_ = new BinaryEntryID();
            eid_outbox_ = new BinaryEntryID();
            eid_sent_ = new BinaryEntryID();
            eid_deleted_ = new BinaryEntryID();
            eid_calendar_ = new BinaryEntryID();
            eid_contacts_ = new BinaryEntryID();
            eid_journal_ = new BinaryEntryID();
            eid_notes_ = new BinaryEntryID();
            eid_tasks_ = new BinaryEntryID();
        }

        /// <summary>
        /// Keeps a reference to the logon session and the store's entry ID.
        /// </summary>
        internal void Attach(IMAPISession* session, uint cbEntryID, byte* lpEntryID)
        {
            MapiNative.AddRef((IntPtr)session);
            mapi_session_ = session;
            eid_store_.Assign(cbEntryID, lpEntryID);
        }

        internal MapiNative.MAPIFreeBufferFn FreeBuffer
        {
            get
            {
                return profile_.ProfileManager.FreeBufferFunction;
            }
        }

        /// <summary>
        /// Opens the default contacts folder of the store.
        /// </summary>
        /// <param name="hwnd">The parent window of any dialog.</param>
        /// <returns>The contacts folder, or null when the store cannot be opened or has none.</returns>
        public CFolder GetContacts(IntPtr hwnd)
        {
            if (!OpenStore(hwnd) || eid_contacts_.IsEmpty)
            {
                return null;
            }
            try
            {
                IntPtr folder = OpenEntry(eid_contacts_.Size, eid_contacts_.Bytes);
                try
                {
                    _SPropValue* props = MapiNative.GetProps(folder, new uint[] { MapiNative.PR_DISPLAY_NAME });
                    try
                    {
                        return new CFolder(this, MapiNative.GetString(props, MapiNative.PR_DISPLAY_NAME), FolderType.Contacts, eid_contacts_.Size, (byte*)eid_contacts_.Bytes);
                    }
                    finally
                    {
                        FreeBuffer((IntPtr)props);
                    }
                }
                finally
                {
                    MapiNative.Release(folder);
                }
            }
            catch (COMException x)
            {
                BugTracker.Logger.ErrorFormat("Caught exception: {0}", x.ToString());
                return null;
            }
        }

        /// <summary>
        /// Loads the folder tree of the store into Folders.
        /// </summary>
        /// <param name="hwnd">The parent window of any dialog.</param>
        /// <returns>Whether the store could be opened and read.</returns>
        public bool LoadFolders(IntPtr hwnd)
        {
            if (!OpenStore(hwnd))
            {
                return false;
            }
            try
            {
                _SPropValue* props = MapiNative.GetProps((IntPtr)mapi_msgstore_, new uint[] { MapiNative.PR_IPM_SUBTREE_ENTRYID, MapiNative.PR_FINDER_ENTRYID });
                try
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (props[i].ulPropTag == ((i == 0) ? MapiNative.PR_IPM_SUBTREE_ENTRYID : MapiNative.PR_FINDER_ENTRYID))
                        {
                            IntPtr root = OpenEntry(props[i].Value.bin.cb, (IntPtr)props[i].Value.bin.lpb);
                            try
                            {
                                LoadChildren(root, folders_, i == 1);
                            }
                            finally
                            {
                                MapiNative.Release(root);
                            }
                        }
                    }
                }
                finally
                {
                    FreeBuffer((IntPtr)props);
                }
                return true;
            }
            catch (COMException x)
            {
                BugTracker.Logger.ErrorFormat("Caught exception: {0}", x.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds a folder for every subfolder of the container, with their own subfolders.
        /// </summary>
        private void LoadChildren(IntPtr container, IList<CFolder> into, bool searchFolders)
        {
            IntPtr table;
            MapiNative.Check(MapiNative.Method<MapiNative.GetTableFn>(container, MapiNative.IMAPIContainer_GetHierarchyTable)(container, 0, out table));
            try
            {
                uint[] columns = new uint[] { MapiNative.PR_DISPLAY_NAME, MapiNative.PR_ENTRYID, MapiNative.PR_CONTAINER_CLASS, MapiNative.PR_FOLDER_TYPE, MapiNative.PR_SUBFOLDERS };
                MapiNative.QueryAllRows(table, columns, FreeBuffer, delegate(_SPropValue* props, uint count)
                {
                    if (!MapiNative.Has(props + 1, MapiNative.PR_ENTRYID))
                    {
                        return true;
                    }
                    uint cb = props[1].Value.bin.cb;
                    byte* lpb = props[1].Value.bin.lpb;
                    FolderType type = (searchFolders || (MapiNative.GetInt(props + 3, MapiNative.PR_FOLDER_TYPE, 0) == MapiNative.FOLDER_SEARCH))
                        ? FolderType.SearchFolder
                        : GetFolderType(cb, lpb, MapiNative.GetString(props + 2, MapiNative.PR_CONTAINER_CLASS));
                    CFolder folder = new CFolder(this, MapiNative.GetString(props, MapiNative.PR_DISPLAY_NAME), type, cb, lpb);
                    into.Add(folder);

                    if (MapiNative.GetInt(props + 4, MapiNative.PR_SUBFOLDERS, 0) != 0)
                    {
                        IntPtr child = OpenEntry(cb, (IntPtr)lpb);
                        try
                        {
                            LoadChildren(child, folder.Folders, searchFolders);
                        }
                        finally
                        {
                            MapiNative.Release(child);
                        }
                    }
                    return true;
                });
            }
            finally
            {
                MapiNative.Release(table);
            }
        }

        /// <summary>
        /// The type of a folder: a standard folder by its entry ID, else by the class of items it
        /// holds.
        /// </summary>
        private FolderType GetFolderType(uint cb, byte* lpb, string containerClass)
        {
            if (SameEntry(eid_inbox_, cb, lpb)) return FolderType.Inbox;
            if (SameEntry(eid_outbox_, cb, lpb)) return FolderType.Outbox;
            if (SameEntry(eid_sent_, cb, lpb)) return FolderType.SentMail;
            if (SameEntry(eid_deleted_, cb, lpb)) return FolderType.Deleted;
            if (SameEntry(eid_calendar_, cb, lpb)) return FolderType.Calendar;
            if (SameEntry(eid_contacts_, cb, lpb)) return FolderType.Contacts;
            if (SameEntry(eid_journal_, cb, lpb)) return FolderType.Journal;
            if (SameEntry(eid_notes_, cb, lpb)) return FolderType.Notes;
            if (SameEntry(eid_tasks_, cb, lpb)) return FolderType.Tasks;

            if (containerClass.StartsWith("IPF.Contact", StringComparison.OrdinalIgnoreCase)) return FolderType.Contacts;
            if (containerClass.StartsWith("IPF.Appointment", StringComparison.OrdinalIgnoreCase)) return FolderType.Calendar;
            if (containerClass.StartsWith("IPF.Journal", StringComparison.OrdinalIgnoreCase)) return FolderType.Journal;
            if (containerClass.StartsWith("IPF.StickyNote", StringComparison.OrdinalIgnoreCase)) return FolderType.Notes;
            if (containerClass.StartsWith("IPF.Task", StringComparison.OrdinalIgnoreCase)) return FolderType.Tasks;
            return FolderType.Generic;
        }

        private bool SameEntry(BinaryEntryID eid, uint cb, byte* lpb)
        {
            if (eid.IsEmpty)
            {
                return false;
            }
            uint result;
            int hr = MapiNative.Method<MapiNative.CompareEntryIDsFn>((IntPtr)mapi_msgstore_, MapiNative.IMsgStore_CompareEntryIDs)((IntPtr)mapi_msgstore_, eid.Size, eid.Bytes, cb, (IntPtr)lpb, 0, out result);
            return (hr >= 0) && (result != 0);
        }

        /// <summary>
        /// Opens a folder or message of this store.
        /// </summary>
        internal IntPtr OpenEntry(uint cb, IntPtr lpEntryID)
        {
            uint objType;
            IntPtr entry;
            MapiNative.Check(MapiNative.Method<MapiNative.OpenEntryFn>((IntPtr)mapi_msgstore_, MapiNative.IMsgStore_OpenEntry)((IntPtr)mapi_msgstore_, cb, lpEntryID, IntPtr.Zero, MapiNative.MAPI_BEST_ACCESS, out objType, out entry));
            return entry;
        }

        /// <summary>
        /// Opens the message store once and reads the entry IDs of its standard folders.
        /// </summary>
        private bool OpenStore(IntPtr hwnd)
        {
            if (mapi_msgstore_ != null)
            {
                return true;
            }
            if ((mapi_session_ == null) || eid_store_.IsEmpty)
            {
                return false;
            }
            IntPtr store;
            int hr = MapiNative.Method<MapiNative.OpenMsgStoreFn>((IntPtr)mapi_session_, MapiNative.IMAPISession_OpenMsgStore)((IntPtr)mapi_session_, hwnd, eid_store_.Size, eid_store_.Bytes, IntPtr.Zero, MapiNative.MAPI_BEST_ACCESS | MapiNative.MDB_NO_MAIL, out store);
            if (hr < 0)
            {
                BugTracker.Logger.ErrorFormat("Opening MAPI store {0} failed: 0x{1:X8}", name_, hr);
                return false;
            }
            mapi_msgstore_ = (IMsgStore*)store;
            try
            {
                LoadEntryIDs();
            }
            catch (COMException x)
            {
                BugTracker.Logger.ErrorFormat("Caught exception: {0}", x.ToString());
            }
            return true;
        }

        /// <summary>
        /// The inbox comes from the receive folder of IPM messages, outbox, sent items and deleted
        /// items from the store, the other standard folders from the store's root folder.
        /// </summary>
        private void LoadEntryIDs()
        {
            if (got_eids_)
            {
                return;
            }
            IntPtr msgStore = (IntPtr)mapi_msgstore_;
            uint cb;
            IntPtr eid;
            IntPtr explicitClass;
            if (MapiNative.Method<MapiNative.GetReceiveFolderFn>(msgStore, MapiNative.IMsgStore_GetReceiveFolder)(msgStore, "IPM", 0, out cb, out eid, out explicitClass) >= 0)
            {
                eid_inbox_.Assign(cb, (byte*)eid);
                FreeBuffer(eid);
                FreeBuffer(explicitClass);
            }

            _SPropValue* props = MapiNative.GetProps(msgStore, new uint[] { MapiNative.PR_IPM_OUTBOX_ENTRYID, MapiNative.PR_IPM_SENTMAIL_ENTRYID, MapiNative.PR_IPM_WASTEBASKET_ENTRYID });
            try
            {
                eid_outbox_.Assign(props, MapiNative.PR_IPM_OUTBOX_ENTRYID);
                eid_sent_.Assign(props + 1, MapiNative.PR_IPM_SENTMAIL_ENTRYID);
                eid_deleted_.Assign(props + 2, MapiNative.PR_IPM_WASTEBASKET_ENTRYID);
            }
            finally
            {
                FreeBuffer((IntPtr)props);
            }

            IntPtr root = OpenEntry(0, IntPtr.Zero);
            try
            {
                props = MapiNative.GetProps(root, new uint[] { MapiNative.PR_IPM_APPOINTMENT_ENTRYID, MapiNative.PR_IPM_CONTACT_ENTRYID, MapiNative.PR_IPM_JOURNAL_ENTRYID, MapiNative.PR_IPM_NOTE_ENTRYID, MapiNative.PR_IPM_TASK_ENTRYID });
                try
                {
                    eid_calendar_.Assign(props, MapiNative.PR_IPM_APPOINTMENT_ENTRYID);
                    eid_contacts_.Assign(props + 1, MapiNative.PR_IPM_CONTACT_ENTRYID);
                    eid_journal_.Assign(props + 2, MapiNative.PR_IPM_JOURNAL_ENTRYID);
                    eid_notes_.Assign(props + 3, MapiNative.PR_IPM_NOTE_ENTRYID);
                    eid_tasks_.Assign(props + 4, MapiNative.PR_IPM_TASK_ENTRYID);
                }
                finally
                {
                    FreeBuffer((IntPtr)props);
                }
            }
            finally
            {
                MapiNative.Release(root);
            }
            got_eids_ = true;
        }

        /// <summary>
        /// Disposes the folders and releases the store and the session.
        /// </summary>
        private void Cleanup()
        {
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

            MapiNative.Release((IntPtr)mapi_msgstore_);
            mapi_msgstore_ = null;
            MapiNative.Release((IntPtr)mapi_session_);
            mapi_session_ = null;
            eid_store_.Dispose();
        }
    }
}
