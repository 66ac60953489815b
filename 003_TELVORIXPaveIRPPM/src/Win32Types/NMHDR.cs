/*
 * Managed mirror of Win32 NMHDR; sequential layout keeps the native field order.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32Types
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct NMHDR
    {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public uint code;
    }
}
