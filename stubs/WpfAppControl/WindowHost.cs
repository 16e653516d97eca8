// Part of the stand-in for WpfAppControl.AppControl (WpfAppControl library): a native child window inside the WPF
// control that takes another program's main window as its child and keeps it sized to fill the control.
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace WpfAppControl
{
    internal sealed class WindowHost : HwndHost
    {
        private const int GwlStyle = -16;
        private const int WsChild = 0x40000000;
        private const int WsVisible = 0x10000000;
        private const int WsClipChildren = 0x02000000;
        private const int WsCaption = 0x00C00000;
        private const int WsThickFrame = 0x00040000;
        private const int WsPopup = unchecked((int)0x80000000);
        private const int SwShowMaximized = 3;

        private IntPtr container;
        private IntPtr child;

        public void Adopt(IntPtr window)
        {
            if (this.container == IntPtr.Zero)
            {
                return;
            }

            this.child = window;
            int style = GetWindowLong(window, GwlStyle);
            style = (style & ~(WsCaption | WsThickFrame | WsPopup)) | WsChild;
            SetWindowLong(window, GwlStyle, style);
            SetParent(window, this.container);
            ShowWindow(window, SwShowMaximized);
            this.FitChild();
        }

        public void FitChild()
        {
            if (this.child == IntPtr.Zero || this.container == IntPtr.Zero)
            {
                return;
            }

            if (GetClientRect(this.container, out Rect rect))
            {
                MoveWindow(this.child, 0, 0, rect.Right - rect.Left, rect.Bottom - rect.Top, true);
            }
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            this.container = CreateWindowEx(0, "static", string.Empty, WsChild | WsVisible | WsClipChildren, 0, 0, 1, 1, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            return new HandleRef(this, this.container);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            DestroyWindow(hwnd.Handle);
            this.container = IntPtr.Zero;
            this.child = IntPtr.Zero;
        }

        protected override void OnWindowPositionChanged(System.Windows.Rect rcBoundingBox)
        {
            base.OnWindowPositionChanged(rcBoundingBox);
            this.FitChild();
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr child, IntPtr newParent);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newLong);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hwnd, int command);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr hwnd, int x, int y, int width, int height, bool repaint);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hwnd, out Rect rect);

        [StructLayout(LayoutKind.Sequential)]
        private struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }
    }
}
