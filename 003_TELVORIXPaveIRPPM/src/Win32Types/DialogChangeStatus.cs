/*
 * Win32 common-dialog notification codes, stored as uint to match NMHDR.code. The unchecked cast
 * wraps -601 to 4294966695 for CDN_FIRST, and each later code counts down from it, so CDN_FILEOK
 * is 4294966690.
 */
namespace Win32Types
{
    internal enum DialogChangeStatus : uint
    {
        CDN_FIRST = unchecked((uint)(0-601)),
        CDN_INITDONE = unchecked((uint)(CDN_FIRST - 0x0000)),
        CDN_SELCHANGE = unchecked((uint)(CDN_FIRST - 0x0001)),
        CDN_FOLDERCHANGE = unchecked((uint)(CDN_FIRST - 0x0002)),
        CDN_SHAREVIOLATION = unchecked((uint)(CDN_FIRST - 0x0003)),
        CDN_HELP = unchecked((uint)(CDN_FIRST - 0x0004)),
        CDN_FILEOK = unchecked((uint)(CDN_FIRST - 0x0005)),
        CDN_TYPECHANGE = unchecked((uint)(CDN_FIRST - 0x0006)),
        CDN_INCLUDEITEM = unchecked((uint)(CDN_FIRST - 0x0007)),
    }
}
