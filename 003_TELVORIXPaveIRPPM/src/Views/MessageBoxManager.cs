using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TELVORIX.PaveIR.AppFramework
{
    /// <summary>
    /// Puts the localized captions on the OK, Cancel, Yes and No buttons of every MessageBox shown on
    /// the thread that called Register, through a Win32 hook on WM_INITDIALOG. Where no user32 exists
    /// (Mono on Linux) Register does nothing and the boxes keep their own captions.
    /// </summary>
    public static class MessageBoxManager
    {
        public static string OK = "&OK";
        public static string Cancel = "&Cancel";
        public static string Yes = "&Yes";
        public static string No = "&No";

        private const int WH_CALLWNDPROCRET = 12;
        private const int WM_INITDIALOG = 0x0110;
        private const int MESSAGE_TEXT_ID = 0xFFFF;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        private delegate bool EnumChildProc(IntPtr hWnd, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct CWPRETSTRUCT
        {
            public IntPtr lResult;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint message;
            public IntPtr hwnd;
        }

        // Kept in fields so the garbage collector does not take the delegates the hook calls.
        private static readonly HookProc hookProc = MessageBoxHookProc;
        private static readonly EnumChildProc enumProc = MessageBoxEnumProc;

        [ThreadStatic]
        private static IntPtr hHook;

        /// <summary>
        /// Hooks the calling thread once; later calls only let the changed captions take effect.
        /// </summary>
        public static void Register()
        {
            if (hHook != IntPtr.Zero)
                return;
            try
            {
                hHook = SetWindowsHookEx(WH_CALLWNDPROCRET, hookProc, IntPtr.Zero, AppDomain.GetCurrentThreadId());
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                hHook = IntPtr.Zero;
            }
        }

        private static IntPtr MessageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                var msg = (CWPRETSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
                var className = new StringBuilder(10);
                // Only message boxes (dialog class with the message text control) are changed, so
                // file dialogs keep their own "Open" and "Save" buttons.
                if (msg.message == WM_INITDIALOG && GetClassName(msg.hwnd, className, className.Capacity) > 0
                    && className.ToString() == "#32770" && GetDlgItem(msg.hwnd, MESSAGE_TEXT_ID) != IntPtr.Zero)
                {
                    EnumChildWindows(msg.hwnd, enumProc, IntPtr.Zero);
                }
            }
            return CallNextHookEx(hHook, nCode, wParam, lParam);
        }

        private static bool MessageBoxEnumProc(IntPtr hWnd, IntPtr lParam)
        {
            switch (GetDlgCtrlID(hWnd))
            {
                case 1: SetWindowText(hWnd, OK); break;
                case 2: SetWindowText(hWnd, Cancel); break;
                case 6: SetWindowText(hWnd, Yes); break;
                case 7: SetWindowText(hWnd, No); break;
            }
            return true;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumChildProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

        [DllImport("user32.dll")]
        private static extern int GetDlgCtrlID(IntPtr hwndCtl);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetWindowText(IntPtr hWnd, string lpString);
    }
}
