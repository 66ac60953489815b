/*
 * Distinguishes open-file from save-file dialogs; OpenFileDlg is the default.
 */
namespace Win32Types
{
    public enum FileDialogType
    {
        OpenFileDlg,
        SaveFileDlg
    }
}
