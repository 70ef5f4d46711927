/*
 * Native MAPI declarations for this library: the opaque handle and object structs its classes
 * hold pointers to, the property value layout, the entry points a profile manager loads from the
 * mail client's MAPI dll, and the object methods called through each object's method table.
 * Only what the profile manager, stores and folders call is declared.
 */
using System;
using System.Runtime.InteropServices;

namespace MAPILib
{
    /// <summary>A loaded dll; only pointers to it are held.</summary>
    internal struct HINSTANCE__
    {
        public int unused;
    }

    /// <summary>A MAPI session object; its first field points at its method table.</summary>
    internal unsafe struct IMAPISession
    {
        /// <summary>
        /// Method reads this field by dereferencing the object pointer, so the method table pointer
        /// must stay at offset 0 for the cast there to match the native object.
        /// </summary>
        public IntPtr* lpVtbl;
    }

    /// <summary>A MAPI message store object; its first field points at its method table.</summary>
    internal unsafe struct IMsgStore
    {
        public IntPtr* lpVtbl;
    }

    // Entry points of the MAPI dll, held as pointers to these marker types.
    internal struct pMAPIAdminProfiles { }
    internal struct pMAPIUninitialize { }
    internal struct pMAPILogonEx { }
    internal struct pMAPIFreeBuffer { }
    internal struct pRTFSync { }
    internal struct pWrapCompressedRTFStream { }

    /// <summary>SBinary: a counted byte block.</summary>
    internal unsafe struct _SBinary
    {
        /// <summary>
        /// Number of bytes at lpb; entry ID properties (tags whose low word is 0x0102) come back in
        /// this form, and CStore hands cb and lpb straight to OpenEntry and CompareEntryIDs.
        /// </summary>
        public uint cb;
        public byte* lpb;
    }

    /// <summary>The value union of a property value; every member starts at offset 0.</summary>
    [StructLayout(LayoutKind.Explicit)]
    internal unsafe struct _PV
    {
        /// <summary>
        /// Which member is meaningful follows from the low 16 bits of ulPropTag: GetInt reads l,
        /// GetString reads lpszA, and entry IDs are read through bin. Reading another member
        /// reinterprets the same bytes.
        /// </summary>
        [FieldOffset(0)] public short i;
        [FieldOffset(0)] public int l;
        [FieldOffset(0)] public ushort b;
        [FieldOffset(0)] public long li;
        [FieldOffset(0)] public long ft;
        [FieldOffset(0)] public sbyte* lpszA;
        [FieldOffset(0)] public char* lpszW;
        /// <summary>
        /// On a 64-bit process this is the widest member (a 4-byte count, 4 bytes of padding and an
        /// 8-byte pointer, 16 bytes in all). It therefore sets the union's size and the stride that
        /// props + 1 steps over in an _SPropValue array.
        /// </summary>
        [FieldOffset(0)] public _SBinary bin;
        /// <summary>
        /// Holds the error code when the tag's type is PT_ERROR, as it is for a property GetProps
        /// could not read.
        /// </summary>
        [FieldOffset(0)] public int err;
    }

    /// <summary>SPropValue: a property tag and its value.</summary>
    internal struct _SPropValue
    {
        /// <summary>
        /// High 16 bits name the property, low 16 bits give its type. The Get* helpers below
        /// compare the whole tag, so a missing PR_DISPLAY_NAME that comes back as 0x3001000A never
        /// matches 0x3001001E.
        /// </summary>
        public uint ulPropTag;
        /// <summary>
        /// Keeps Value at offset 8, where the native layout puts it because of the union's 8-byte
        /// members.
        /// </summary>
        public uint dwAlignPad;
        public _PV Value;
    }

    /// <summary>SRow: one table row's property values.</summary>
    internal unsafe struct _SRow
    {
        public uint ulAdrEntryPad;
        public uint cValues;
        /// <summary>
        /// Each row's property array is its own allocation; QueryAllRows frees it separately from
        /// the row set that holds this pointer.
        /// </summary>
        public _SPropValue* lpProps;
    }

    /// <summary>MAPINAMEID with a numeric name.</summary>
    internal unsafe struct _MAPINAMEID
    {
        /// <summary>
        /// GetNamedStringTags points every entry at one local copy of the property set GUID, so
        /// that copy must outlive the GetIDsFromNames call.
        /// </summary>
        public Guid* lpguid;
        public uint ulKind;
        /// <summary>
        /// The native field is a union of a 32-bit id and a string pointer, hence pointer-sized; on
        /// little-endian Windows, new IntPtr(id) puts the id in the bytes the 32-bit member reads.
        /// </summary>
        public IntPtr Kind;
    }

    /// <summary>Visits one table row; returning false stops the walk.</summary>
    internal unsafe delegate bool RowVisitor(_SPropValue* props, uint count);

    /// <summary>
    /// Calls into the MAPI dll and into MAPI objects through their method tables.
    /// </summary>
    internal static unsafe class MapiNative
    {
        // property types and tags (8-bit string forms)
        internal const uint PT_ERROR = 0x000A;
        /// <summary>
        /// Low words used here: 0x001E an 8-bit string, 0x0003 a 32-bit integer, 0x000B a boolean,
        /// 0x0040 a time, 0x0102 a binary block. A value must be read through the union member
        /// matching that type.
        /// </summary>
        internal const uint PR_MESSAGE_CLASS = 0x001A001E;
        internal const uint PR_SUBJECT = 0x0037001E;
        internal const uint PR_CLIENT_SUBMIT_TIME = 0x00390040;
        internal const uint PR_SENDER_NAME = 0x0C1A001E;
        internal const uint PR_SENDER_EMAIL_ADDRESS = 0x0C1F001E;
        internal const uint PR_RECIPIENT_TYPE = 0x0C150003;
        internal const uint PR_MESSAGE_DELIVERY_TIME = 0x0E060040;
        internal const uint PR_MESSAGE_FLAGS = 0x0E070003;
        internal const uint PR_HASATTACH = 0x0E1B000B;
        internal const uint PR_ATTACH_NUM = 0x0E210003;
        internal const uint PR_ENTRYID = 0x0FFF0102;
        internal const uint PR_BODY = 0x1000001E;
        internal const uint PR_RTF_COMPRESSED = 0x10090102;
        internal const uint PR_HTML = 0x10130102;
        internal const uint PR_INTERNET_MESSAGE_ID = 0x1035001E;
        internal const uint PR_DISPLAY_NAME = 0x3001001E;
        internal const uint PR_EMAIL_ADDRESS = 0x3003001E;
        internal const uint PR_DEFAULT_STORE = 0x3400000B;
        internal const uint PR_IPM_SUBTREE_ENTRYID = 0x35E00102;
        internal const uint PR_IPM_OUTBOX_ENTRYID = 0x35E20102;
        internal const uint PR_IPM_WASTEBASKET_ENTRYID = 0x35E30102;
        internal const uint PR_IPM_SENTMAIL_ENTRYID = 0x35E40102;
        internal const uint PR_FINDER_ENTRYID = 0x35E70102;
        internal const uint PR_FOLDER_TYPE = 0x36010003;
        internal const uint PR_CONTENT_COUNT = 0x36020003;
        internal const uint PR_SUBFOLDERS = 0x360A000B;
        internal const uint PR_CONTAINER_CLASS = 0x3613001E;
        internal const uint PR_IPM_APPOINTMENT_ENTRYID = 0x36D00102;
        internal const uint PR_IPM_CONTACT_ENTRYID = 0x36D10102;
        internal const uint PR_IPM_JOURNAL_ENTRYID = 0x36D20102;
        internal const uint PR_IPM_NOTE_ENTRYID = 0x36D30102;
        internal const uint PR_IPM_TASK_ENTRYID = 0x36D40102;
        internal const uint PR_ATTACH_DATA_BIN = 0x37010102;
        internal const uint PR_ATTACH_FILENAME = 0x3704001E;
        internal const uint PR_ATTACH_METHOD = 0x37050003;
        internal const uint PR_ATTACH_LONG_FILENAME = 0x3707001E;
        internal const uint PR_ATTACH_MIME_TAG = 0x370E001E;
        internal const uint PR_GENERATION = 0x3A05001E;
        internal const uint PR_GIVEN_NAME = 0x3A06001E;
        internal const uint PR_BUSINESS_TELEPHONE_NUMBER = 0x3A08001E;
        internal const uint PR_HOME_TELEPHONE_NUMBER = 0x3A09001E;
        internal const uint PR_SURNAME = 0x3A11001E;
        internal const uint PR_COMPANY_NAME = 0x3A16001E;
        internal const uint PR_TITLE = 0x3A17001E;
        internal const uint PR_COUNTRY = 0x3A26001E;
        internal const uint PR_LOCALITY = 0x3A27001E;
        internal const uint PR_STATE_OR_PROVINCE = 0x3A28001E;
        internal const uint PR_STREET_ADDRESS = 0x3A29001E;
        internal const uint PR_POSTAL_CODE = 0x3A2A001E;
        internal const uint PR_MIDDLE_NAME = 0x3A44001E;
        internal const uint PR_DISPLAY_NAME_PREFIX = 0x3A45001E;
        internal const uint PR_PERSONAL_HOME_PAGE = 0x3A50001E;
        internal const uint PR_BUSINESS_HOME_PAGE = 0x3A51001E;
        internal const uint PR_HOME_ADDRESS_CITY = 0x3A59001E;
        internal const uint PR_HOME_ADDRESS_COUNTRY = 0x3A5A001E;
        internal const uint PR_HOME_ADDRESS_POSTAL_CODE = 0x3A5B001E;
        internal const uint PR_HOME_ADDRESS_STATE_OR_PROVINCE = 0x3A5C001E;
        internal const uint PR_HOME_ADDRESS_STREET = 0x3A5D001E;
        internal const uint PR_SMTP_ADDRESS = 0x39FE001E;
        internal const uint PR_INTERNET_CPID = 0x3FDE0003;
        internal const uint PR_SENDER_SMTP_ADDRESS = 0x5D01001E;

        // flags
        internal const uint MAPI_LOGON_UI = 0x00000001;
        internal const uint MAPI_NEW_SESSION = 0x00000002;
        internal const uint MAPI_EXPLICIT_PROFILE = 0x00000010;
        internal const uint MAPI_EXTENDED = 0x00000020;
        internal const uint MAPI_NO_MAIL = 0x00008000;
        /// <summary>
        /// CStore passes MAPI_BEST_ACCESS | MDB_NO_MAIL (0x10 | 0x80 = 0x90) to OpenMsgStore and
        /// MAPI_BEST_ACCESS alone to OpenEntry. It has the same value as MAPI_EXPLICIT_PROFILE;
        /// each flag is read only by the call it is passed to.
        /// </summary>
        internal const uint MAPI_BEST_ACCESS = 0x00000010;
        internal const uint MDB_NO_MAIL = 0x00000080;
        /// <summary>
        /// LoadChildren compares PR_FOLDER_TYPE against this, so a search folder under the personal
        /// folders is also typed SearchFolder.
        /// </summary>
        internal const uint FOLDER_SEARCH = 2;
        internal const uint MAPI_TO = 1;
        internal const uint MAPI_CC = 2;
        internal const uint MAPI_BCC = 3;
        internal const uint MSGFLAG_READ = 0x00000001;
        internal const uint ATTACH_BY_VALUE = 1;
        internal const uint MNID_ID = 0;
        internal const uint RTF_SYNC_RTF_CHANGED = 0x00000001;
        /// <summary>
        /// Passed as the interface options of OpenProperty in ReadStreamProperty, together with
        /// ulFlags 0.
        /// </summary>
        internal const uint STGM_READ = 0;

        /// <summary>
        /// ReadStreamProperty copies this into a local because OpenProperty takes the IID by ref.
        /// </summary>
        internal static Guid IID_IStream = new Guid("0000000C-0000-0000-C000-000000000046");
        internal static Guid PSETID_Address = new Guid("00062004-0000-0000-C000-000000000046");

        /// <summary>
        /// Unicode so that a dll path with non-ASCII characters still loads; SetLastError keeps the
        /// failure code for Marshal.GetLastWin32Error when the result is zero.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Export names are 8-bit, so procName is marshalled as ANSI. ExactSpelling binds to
        /// GetProcAddress itself instead of probing for an A-suffixed name.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool FreeLibrary(IntPtr hModule);

        // entry points of the MAPI dll
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int MAPIInitializeFn(IntPtr lpMapiInit);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate void MAPIUninitializeFn();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int MAPIAdminProfilesFn(uint ulFlags, out IntPtr lppProfAdmin);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int MAPILogonExFn(IntPtr ulUIParam, [MarshalAs(UnmanagedType.LPStr)] string lpszProfileName, [MarshalAs(UnmanagedType.LPStr)] string lpszPassword, uint flFlags, out IntPtr lppSession);
        /// <summary>
        /// Buffers handed back by GetProps, QueryRows, GetIDsFromNames and GetReceiveFolder are
        /// freed through this function of the MAPI dll, not through the CLR.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate uint MAPIFreeBufferFn(IntPtr lpBuffer);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int RTFSyncFn(IntPtr lpMessage, uint ulFlags, [MarshalAs(UnmanagedType.Bool)] out bool lpfMessageUpdated);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int WrapCompressedRTFStreamFn(IntPtr lpCompressedRTFStream, uint ulFlags, out IntPtr lpUncompressedRTFStream);

        // object methods; the first argument is the object itself
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint ReleaseFn(IntPtr self);
        /// <summary>
        /// Each table getter whose slot is declared below (hierarchy, contents, recipient,
        /// attachment, profile and store tables) takes flags and returns a table, so one delegate
        /// type serves them all by slot.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int GetTableFn(IntPtr self, uint ulFlags, out IntPtr lppTable);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetColumnsFn(IntPtr self, uint* lpPropTagArray, uint ulFlags);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int QueryRowsFn(IntPtr self, int lRowCount, uint ulFlags, out IntPtr lppRows);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int OpenMsgStoreFn(IntPtr self, IntPtr ulUIParam, uint cbEntryID, IntPtr lpEntryID, IntPtr lpInterface, uint ulFlags, out IntPtr lppMDB);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetPropsFn(IntPtr self, uint* lpPropTagArray, uint ulFlags, out uint lpcValues, out IntPtr lppPropArray);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int OpenPropertyFn(IntPtr self, uint ulPropTag, ref Guid lpiid, uint ulInterfaceOptions, uint ulFlags, out IntPtr lppUnk);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetIDsFromNamesFn(IntPtr self, uint cPropNames, _MAPINAMEID** lppPropNames, uint ulFlags, out IntPtr lppPropTags);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int CompareEntryIDsFn(IntPtr self, uint cbEntryID1, IntPtr lpEntryID1, uint cbEntryID2, IntPtr lpEntryID2, uint ulFlags, out uint lpulResult);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int OpenEntryFn(IntPtr self, uint cbEntryID, IntPtr lpEntryID, IntPtr lpInterface, uint ulFlags, out uint lpulObjType, out IntPtr lppUnk);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int GetReceiveFolderFn(IntPtr self, [MarshalAs(UnmanagedType.LPStr)] string lpszMessageClass, uint ulFlags, out uint lpcbEntryID, out IntPtr lppEntryID, out IntPtr lppszExplicitClass);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int OpenAttachFn(IntPtr self, uint ulAttachmentNum, IntPtr lpInterface, uint ulFlags, out IntPtr lppAttach);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ReadFn(IntPtr self, byte* pv, uint cb, out uint pcbRead);

        // method table slots
        private const int IUnknown_AddRef = 1;
        private const int IUnknown_Release = 2;
        /// <summary>
        /// Slots index the native method table from 0, which starts with QueryInterface, AddRef and
        /// Release on every object. An interface's own methods follow all of its base's, so
        /// IMsgStore, IMAPIContainer and IMessage continue after IMAPIProp's slots 0 to 13.
        /// </summary>
        internal const int IProfAdmin_GetProfileTable = 4;
        internal const int IMAPISession_GetMsgStoresTable = 4;
        internal const int IMAPISession_OpenMsgStore = 5;
        private const int IMAPIProp_GetProps = 5;
        private const int IMAPIProp_OpenProperty = 7;
        private const int IMAPIProp_GetIDsFromNames = 13;
        internal const int IMAPIContainer_GetContentsTable = 14;
        internal const int IMAPIContainer_GetHierarchyTable = 15;
        internal const int IMsgStore_CompareEntryIDs = 16;
        internal const int IMsgStore_OpenEntry = 17;
        internal const int IMsgStore_GetReceiveFolder = 19;
        /// <summary>
        /// Shares slot 14 with IMAPIContainer_GetContentsTable: a slot means something only for the
        /// kind of object it is used on.
        /// </summary>
        internal const int IMessage_GetAttachmentTable = 14;
        internal const int IMessage_OpenAttach = 15;
        internal const int IMessage_GetRecipientTable = 18;
        private const int IMAPITable_SetColumns = 7;
        private const int IMAPITable_QueryRows = 19;
        private const int ISequentialStream_Read = 3;

        /// <summary>
        /// The method in the given slot of a MAPI object's method table, as a delegate of type T.
        /// </summary>
        internal static T Method<T>(IntPtr obj, int slot) where T : class
        {
            // The object's first pointer-sized field is its method table pointer; indexing that
            // table by slot gives the native function address.
            IntPtr* vtbl = *(IntPtr**)obj;
            // A new delegate is built on every call, which is why QueryAllRows and ReadStream
            // fetch theirs once before looping. The cast goes through object because T is only
            // constrained to class, and Delegate does not convert to it directly.
            return (T)(object)Marshal.GetDelegateForFunctionPointer(vtbl[slot], typeof(T));
        }

        /// <summary>Throws for a failed HRESULT.</summary>
        internal static void Check(int hr)
        {
            // Failure HRESULTs have the top bit set and so are negative as int; warnings and other
            // success codes are positive and pass.
            if (hr < 0)
            {
                // The exception type depends on the code: many codes give a COMException, but some
                // map to framework exceptions such as OutOfMemoryException.
                Marshal.ThrowExceptionForHR(hr);
            }
        }

        internal static void AddRef(IntPtr obj)
        {
            if (obj != IntPtr.Zero)
            {
                // AddRef has the same shape as Release (the object in, a count out), so ReleaseFn
                // serves both; only the slot differs.
                Method<ReleaseFn>(obj, IUnknown_AddRef)(obj);
            }
        }

        internal static void Release(IntPtr obj)
        {
            if (obj != IntPtr.Zero)
            {
                // The remaining reference count that Release returns is dropped.
                Method<ReleaseFn>(obj, IUnknown_Release)(obj);
            }
        }

        /// <summary>
        /// Sets the columns of a table and hands each row to the visitor until the table ends or
        /// the visitor returns false. Rows are freed with the given MAPIFreeBuffer.
        /// </summary>
        internal static void QueryAllRows(IntPtr table, uint[] columns, MAPIFreeBufferFn freeBuffer, RowVisitor visitor)
        {
            // Builds an SPropTagArray, the count followed by the tags; {PR_DISPLAY_NAME,
            // PR_ENTRYID} becomes {2, 0x3001001E, 0x0FFF0102}.
            uint[] tagArray = new uint[columns.Length + 1];
            tagArray[0] = (uint)columns.Length;
            Array.Copy(columns, 0, tagArray, 1, columns.Length);
            fixed (uint* tags = tagArray)
            {
                // The column order fixes the position of each value in every row, which is why
                // visitors read props + 1, props + 2 by column index.
                Check(Method<SetColumnsFn>(table, IMAPITable_SetColumns)(table, tags, 0));
            }

            // Fetched once and reused for every round of the loop.
            QueryRowsFn queryRows = Method<QueryRowsFn>(table, IMAPITable_QueryRows);
            bool more = true;
            while (more)
            {
                IntPtr rowSet;
                // Asks for up to 50 rows a round; a round that returns no rows marks the end of
                // the table.
                Check(queryRows(table, 50, 0, out rowSet));
                // SRowSet starts with its row count.
                uint count = *(uint*)rowSet;
                // SRowSet: the row count, then the rows aligned like a pointer
                _SRow* rows = (_SRow*)((byte*)rowSet + IntPtr.Size);
                try
                {
                    // A zero-row round still reaches the finally block below, so its row set is
                    // freed before the loop ends.
                    if (count == 0)
                    {
                        more = false;
                    }
                    for (uint i = 0; i < count; i++)
                    {
                        // After the visitor returns false, the rest of the batch is skipped, but
                        // the outer loop also stops. Example: with 120 rows and a stop at row 70,
                        // two rounds of 50 are fetched; rows 71 to 100 are never visited but are
                        // freed, and no third round is fetched.
                        if (more && !visitor(rows[i].lpProps, rows[i].cValues))
                        {
                            more = false;
                        }
                    }
                }
                finally
                {
                    // Each row's properties are freed before the row set, because the row set
                    // holds the only pointers to them.
                    for (uint i = 0; i < count; i++)
                    {
                        freeBuffer((IntPtr)rows[i].lpProps);
                    }
                    freeBuffer(rowSet);
                }
            }
        }

        /// <summary>
        /// Reads the given properties of a MAPI object; the caller frees the result with
        /// MAPIFreeBuffer. Properties the object lacks come back with type PT_ERROR.
        /// </summary>
        internal static _SPropValue* GetProps(IntPtr obj, uint[] columns)
        {
            uint[] tagArray = new uint[columns.Length + 1];
            tagArray[0] = (uint)columns.Length;
            Array.Copy(columns, 0, tagArray, 1, columns.Length);
            uint count;
            IntPtr props;
            fixed (uint* tags = tagArray)
            {
                // One value comes back per requested tag, in the same order, so callers index the
                // result by position and check its tag. A partial result is a positive warning
                // that Check lets through.
                Check(Method<GetPropsFn>(obj, IMAPIProp_GetProps)(obj, tags, 0, out count, out props));
            }
            return (_SPropValue*)props;
        }

        /// <summary>
        /// The 8-bit string property tags of numeric named properties in the given property set;
        /// a name the object does not know gives a PT_ERROR tag.
        /// </summary>
        internal static uint[] GetNamedStringTags(IntPtr obj, Guid propertySet, int[] ids, MAPIFreeBufferFn freeBuffer)
        {
            _MAPINAMEID[] names = new _MAPINAMEID[ids.Length];
            IntPtr[] namePointers = new IntPtr[ids.Length];
            uint[] result = new uint[ids.Length];
            // A local copy, so its address can be taken for every lpguid.
            Guid set = propertySet;
            // Both arrays stay pinned until GetIDsFromNames returns, because pointers holds
            // addresses into names and native code reads through them.
            fixed (_MAPINAMEID* first = names)
            fixed (IntPtr* pointers = namePointers)
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    first[i].lpguid = &set;
                    first[i].ulKind = MNID_ID;
                    first[i].Kind = new IntPtr(ids[i]);
                    // GetIDsFromNames takes an array of pointers to names, not an array of names.
                    pointers[i] = (IntPtr)(first + i);
                }
                IntPtr tags;
                // With ulFlags 0 names are only looked up, not created, so an unknown id yields a
                // PT_ERROR tag.
                Check(Method<GetIDsFromNamesFn>(obj, IMAPIProp_GetIDsFromNames)(obj, (uint)ids.Length, (_MAPINAMEID**)pointers, 0, out tags));
                try
                {
                    uint* tagArray = (uint*)tags;
                    // Bounded by both counts, so a shorter returned array is never read past;
                    // result entries beyond it stay 0.
                    for (int i = 0; i < ids.Length && i < tagArray[0]; i++)
                    {
                        uint tag = tagArray[i + 1];
                        // Swaps the type half for 0x001E so the tag can go to GetProps and be read
                        // with GetString. For example, 0x80050000 becomes 0x8005001E, while a tag
                        // of type PT_ERROR is kept as it is.
                        result[i] = ((tag & 0xFFFF) == PT_ERROR) ? tag : ((tag & 0xFFFF0000) | 0x001E);
                    }
                }
                finally
                {
                    // Freed while still inside the fixed block, whether or not the loop above
                    // throws.
                    freeBuffer(tags);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a property through a stream, or null when the object lacks it.
        /// </summary>
        internal static byte[] ReadStreamProperty(IntPtr obj, uint propTag)
        {
            IntPtr stream;
            Guid iid = IID_IStream;
            // Any failure of OpenProperty gives null, not only a missing property.
            if (Method<OpenPropertyFn>(obj, IMAPIProp_OpenProperty)(obj, propTag, ref iid, STGM_READ, 0, out stream) < 0)
            {
                return null;
            }
            try
            {
                return ReadStream(stream);
            }
            finally
            {
                // The stream is released even when ReadStream throws partway through.
                Release(stream);
            }
        }

        /// <summary>Reads a stream to its end.</summary>
        internal static byte[] ReadStream(IntPtr stream)
        {
            ReadFn read = Method<ReadFn>(stream, ISequentialStream_Read);
            System.IO.MemoryStream data = new System.IO.MemoryStream();
            // Reads in 16384-byte chunks.
            byte[] buffer = new byte[0x4000];
            fixed (byte* p = buffer)
            {
                while (true)
                {
                    uint got;
                    // A short read (say 100 of 16384 bytes) is appended and reading goes on; only
                    // a zero-byte read ends the loop. A failing read throws and loses what was
                    // read.
                    Check(read(stream, p, (uint)buffer.Length, out got));
                    if (got == 0)
                    {
                        break;
                    }
                    data.Write(buffer, 0, (int)got);
                }
            }
            return data.ToArray();
        }

        /// <summary>The string value of a property, or "" when it has another tag.</summary>
        internal static string GetString(_SPropValue* prop, uint propTag)
        {
            // Whole-tag match, so a PT_ERROR value (same id, type 0x000A) gives "" instead of
            // reading err as a pointer. The null test covers a present but null string.
            if ((prop->ulPropTag == propTag) && (prop->Value.lpszA != null))
            {
                // Reads up to the first zero byte and decodes it with Encoding.Default.
                return new string(prop->Value.lpszA);
            }
            return string.Empty;
        }

        /// <summary>The integer value of a property, or the fallback when it has another tag.</summary>
        internal static int GetInt(_SPropValue* prop, uint propTag, int fallback)
        {
            // Reads l whatever the type. For example, LoadChildren's GetInt(props + 3,
            // PR_FOLDER_TYPE, 0) gives 0 when that column came back as PT_ERROR.
            return (prop->ulPropTag == propTag) ? prop->Value.l : fallback;
        }

        /// <summary>Whether a property has the given tag (it is present).</summary>
        internal static bool Has(_SPropValue* prop, uint propTag)
        {
            // A slot that came back as PT_ERROR keeps the property id but not the type, so it
            // counts as absent.
            return prop->ulPropTag == propTag;
        }
    }
}
