/*
 * A MAPI entry ID copied into memory of its own, so that it outlives the property array it was
 * read from. It starts empty; Assign replaces the bytes it holds and Dispose frees them.
 */
using System;
using System.Runtime.InteropServices;

namespace MAPILib
{
    internal unsafe sealed class BinaryEntryID : IDisposable
    {
        private uint cb_;
        private byte* lpb_;

        public BinaryEntryID()
        {
        }

        public BinaryEntryID(uint cb, byte* lpb)
        {
            Assign(cb, lpb);
        }

        ~BinaryEntryID()
        {
            Dispose();
        }

        /// <summary>
        /// Holds a copy of the given bytes instead of the earlier ones.
        /// </summary>
        public void Assign(uint cb, byte* lpb)
        {
            Free();
            if ((cb != 0) && (lpb != null))
            {
                lpb_ = (byte*)Marshal.AllocHGlobal((int)cb);
                Buffer.MemoryCopy(lpb, lpb_, cb, cb);
                cb_ = cb;
            }
        }

        /// <summary>Holds a copy of a binary property value.</summary>
        public void Assign(_SPropValue* prop, uint propTag)
        {
            if (prop->ulPropTag == propTag)
            {
                Assign(prop->Value.bin.cb, prop->Value.bin.lpb);
            }
        }

        public bool IsEmpty
        {
            get
            {
                return cb_ == 0;
            }
        }

        public uint Size
        {
            get
            {
                return cb_;
            }
        }

        public IntPtr Bytes
        {
            get
            {
                return (IntPtr)lpb_;
            }
        }

        private void Free()
        {
            if (lpb_ != null)
            {
                Marshal.FreeHGlobal((IntPtr)lpb_);
                lpb_ = null;
            }
            cb_ = 0;
        }

        public void Dispose()
        {
            Free();
            GC.SuppressFinalize(this);
        }
    }
}
