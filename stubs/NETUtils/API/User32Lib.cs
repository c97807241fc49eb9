// Stand-in for the host's NETUtils library: the user32 window helpers, done with managed WinForms calls (own code written from the module's calls).
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NETUtils.API
{
    public static class User32Lib
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left, Top, Right, Bottom;
            public int Width => Right - Left;
            public int Height => Bottom - Top;
        }

        /// <summary>Screen rectangle of the WinForms window with that handle; false (rect unchanged) when no such window.</summary>
        public static bool GetWindowRect(IntPtr hWnd, ref RECT rect)
        {
            var c = hWnd == IntPtr.Zero ? null : Control.FromHandle(hWnd);
            if (c == null || c.IsDisposed) return false;
            var r = c.Parent == null ? c.Bounds : c.RectangleToScreen(c.ClientRectangle);
            rect.Left = r.Left; rect.Top = r.Top; rect.Right = r.Right; rect.Bottom = r.Bottom;
            return true;
        }

        /// <summary>A managed "click": activates the visible form under the screen point, as a click there would.</summary>
        public static void MouseLeftClick(Point screenPoint)
        {
            var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !x.IsDisposed && x.Bounds.Contains(screenPoint));
            f?.Activate();
        }
    }
}
