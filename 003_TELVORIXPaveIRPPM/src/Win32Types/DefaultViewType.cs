/*
 * Shell view-mode command values.
 */
namespace Win32Types
{
    internal enum DefaultViewType : int
    {
        Icons = 0x7029,  // = 28713
        List = 0x702B,  // = 28715
        Details = 0x702C,  // = 28716
        Thumbnails = 0x702D,  // = 28717
        /// <summary>
        /// 0x702E is 28718, equal to FolderViewMode.Title.
        /// </summary>
        Tiles = 0x702E,
    }
}
