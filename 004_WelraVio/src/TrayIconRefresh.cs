using System;
using System.Runtime.InteropServices;

namespace WelraVio
{
    /// <summary>
    /// Clears the notification area of icons left by copies that ended without removing them: the
    /// shell drops a dead icon once the mouse moves over it.
    /// </summary>
    class TrayIconRefresh
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left, top, right, bottom;
        }

        private const uint WM_MOUSEMOVE = 0x0200;

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public void RefreshTrayAreaByClass()
        {
            // The visible notification area, then the overflow area of hidden icons.
            IntPtr tray = FindWindow("Shell_TrayWnd", null);
            IntPtr notify = FindWindowEx(tray, IntPtr.Zero, "TrayNotifyWnd", null);
            IntPtr pager = FindWindowEx(notify, IntPtr.Zero, "SysPager", null);
            RefreshToolbar(FindWindowEx(pager, IntPtr.Zero, "ToolbarWindow32", null));

            IntPtr overflow = FindWindow("NotifyIconOverflowWindow", null);
            RefreshToolbar(FindWindowEx(overflow, IntPtr.Zero, "ToolbarWindow32", null));
        }

        private void RefreshToolbar(IntPtr _toolbar)
        {
            if (_toolbar == IntPtr.Zero)
                return;

            RECT rect;
            GetClientRect(_toolbar, out rect);
            for (int x = 0; x < rect.right; x += 5)
            {
                for (int y = 0; y < rect.bottom; y += 5)
                {
                    SendMessage(_toolbar, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((y << 16) + x));
                }
            }
        }
    }
}
