// Posts a window message as user32's PostMessage does; where there is no user32 (Mono), through WinForms itself.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Adapa.WinForms
{
    public static class WindowMessages
    {
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern int PostMessageWin32(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Queues the message for the window and returns at once; its WndProc handles it later. Returns 0 where the
        /// window is not there, as PostMessage does.
        /// </summary>
        public static int Post(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return PostMessageWin32(hWnd, msg, wParam, lParam);
            }
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed)
            {
                return 0;
            }
            control.BeginInvoke((Action)(() =>
            {
                Message message = Message.Create(hWnd, msg, wParam, lParam);
                control.WindowTarget.OnMessage(ref message);
            }));
            return 1;
        }
    }
}
