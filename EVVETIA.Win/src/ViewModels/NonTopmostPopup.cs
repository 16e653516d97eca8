/*
 * Defines a Popup whose native window is placed in the z-order with SetWindowPos so that, by
 * default, it is not topmost. The Topmost property chooses the band. Its value is applied when the
 * popup opens and again whenever it changes while open, since the popup's window exists only then.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// A Popup that stays above its own window only, not above every other program (a WPF Popup
    /// is topmost by default). Topmost true gives the usual behaviour back.
    /// </summary>
    public class NonTopmostPopup : Popup
    {
        /// <summary>
        /// Defaults to false, so a popup of this type drops out of the topmost band unless Topmost
        /// is set.
        /// </summary>
        public static readonly DependencyProperty TopmostProperty = DependencyProperty.Register(
            nameof(Topmost), typeof(bool), typeof(NonTopmostPopup), new FrameworkPropertyMetadata(false, OnTopmostChanged));

        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private static readonly IntPtr HWND_TOP = IntPtr.Zero;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOREDRAW = 0x0008;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint SWP_NOOWNERZORDER = 0x0200;
        private const uint SWP_NOSENDCHANGING = 0x0400;
        /// <summary>
        /// Change only the z-order: keep position and size, skip redraw and activation, leave the
        /// owner's order alone and send no WM_WINDOWPOSCHANGING.
        /// </summary>
        private const uint Flags = SWP_NOMOVE | SWP_NOSIZE | SWP_NOREDRAW | SWP_NOACTIVATE | SWP_NOOWNERZORDER | SWP_NOSENDCHANGING;

        public bool Topmost
        {
            get { return (bool)GetValue(TopmostProperty); }
            set { SetValue(TopmostProperty, value); }
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            ApplyTopmost(Topmost);
        }

        private static void OnTopmostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var popup = (NonTopmostPopup)d;
            // When closed, the new value is just stored; OnOpened applies it on the next opening.
            if (popup.IsOpen)
            {
                popup.ApplyTopmost((bool)e.NewValue);
            }
        }

        private void ApplyTopmost(bool topmost)
        {
            if (Child == null)
            {
                return;
            }
            // The popup's content lives in its own HwndSource. With no child or no source yet
            // there is no window handle, and the call does nothing.
            var source = PresentationSource.FromVisual(Child) as HwndSource;
            if (source == null)
            {
                return;
            }
            IntPtr handle = source.Handle;
            if (topmost)
            {
                SetWindowPos(handle, HWND_TOPMOST, 0, 0, 0, 0, Flags);
            }
            else
            {
                // Leave the topmost band, then go to the top of the ordinary windows.
                SetWindowPos(handle, HWND_NOTOPMOST, 0, 0, 0, 0, Flags);
                SetWindowPos(handle, HWND_TOP, 0, 0, 0, 0, Flags);
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
    }
}
