/*
 * Managed mirror of Win32 NMHEADER. Because NMHDR is the first field, the same pointer can be read
 * as an NMHDR first.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32Types
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct NMHEADER
    {
        internal NMHDR hdr;
        internal Int32 iItem;
        internal Int32 iButton;
        internal IntPtr pItem;
    }
}
