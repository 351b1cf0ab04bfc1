using System;
using System.Runtime.InteropServices;
using System.Security;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Window message constants and native calls to user32.dll.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Window message values as defined by the Win32 API; each comment gives the hexadecimal
        /// and decimal values.
        /// </summary>
        internal const int WM_NULL = 0x0000;                // WM_NULL 0x0 0
        internal const int WM_KEYDOWN = 0x0100;             // WM_KEYDOWN 0x100 256
        internal const int WM_ERASEBKGND = 0x0014;          // WM_ERASEBKGND 0x14 20

        /// <summary>
        /// Sets the parent window of a child window
        /// </summary>
        /// <param name="hWndChild">The handle of the child window.</param>
        /// <param name="hWndNewParent">The handle of the new parent window. If this parameter is NULL, the desktop window becomes the new parent window. If this parameter is HWND_MESSAGE, the child window becomes a message-only window.</param>
        /// <returns>
        /// If the function succeeds, the return value is a handle to the previous parent window. If the function fails, the return value is NULL. To get extended error information, call GetLastError.
        /// </returns>
        [DllImport("user32.dll")]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    }
}
