/*
 * Win32 ChildWindowFromPointEx flags, combined with OR; None skips no child windows.
 */
using System;

namespace Win32Types
{
    [Flags]
    internal enum ChildFromPointFlags
    {
        None = 0,
        CWP_SKIPINVISIBLE = (1 << 0),
        CWP_SKIPDISABLED = (1 << 1),
        CWP_SKIPTRANSPARENT = (1 << 2),
    }
}
