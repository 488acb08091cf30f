/*
 * Reads the title of the current foreground window through user32, falling back to its parent
 * window's title when the foreground window has none.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Diagnostics
{
    public static class WindowHelper
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        public static string GetActiveWindowTitle()
        {
            // GetWindowText copies at most 255 characters plus the terminating null, so longer
            // titles come back cut short.
            const int nChars = 256;
            StringBuilder Buff = new StringBuilder(nChars);
            IntPtr handle = GetForegroundWindow();
            
            if (GetWindowText(handle, Buff, nChars) > 0)
            {
                return Buff.ToString();
            }
            else
            {
                // Reached when the foreground window's text is empty or the call failed; the same
                // buffer is reused for the parent.
                handle = GetParent(handle);
               
                if ( GetWindowText(handle, Buff, nChars) > 0)
                {
                    return Buff.ToString();
                }
            }
            // null means neither the window nor its parent returned any text.
            return null;
        }

        public static IntPtr GetActiveWindowHandle()
        {
            return GetForegroundWindow();
        }
    }
}
