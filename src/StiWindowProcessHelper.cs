/*
 * Brings another process's main window to the front through User32 calls.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Viewer
{
    public static class StiWindowProcessHelper
    {
        private const int SW_RESTORE = 9;

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        [DllImport("User32.dll")]
        private static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool IsIconic(IntPtr handle);

        public static void BringProcessToFront(Process process)
        {
            var handle = process.MainWindowHandle;

            // A minimized window is first restored with SW_RESTORE; a window that is not minimized
            // is brought forward by SetForegroundWindow without being resized.
            if (IsIconic(handle))
                ShowWindow(handle, SW_RESTORE);

            SetForegroundWindow(handle);
        }
    }
}
