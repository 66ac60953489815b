/*
 * Folder view-mode values running from 0x7028 to 0x702F.
 */
namespace Win32Types
{
    public enum FolderViewMode
    {
        Default = 0x7028,
        Icon = 0x7029,  // = 28713
        SmallIcon = 0x702A,  // = 28714
        List = 0x702B,  // = 28715
        Details = 0x702C,  // = 28716
        Thumbnails = 0x702D,  // = 28717
        Title = 0x702E,  // = 28718
        /// <summary>
        /// 0x702F is 28719.
        /// </summary>
        Thumbstrip = 0x702F,
    }
}
