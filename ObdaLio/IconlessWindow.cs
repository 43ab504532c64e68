/*
 * WPF window without a title-bar icon. Once its Win32 handle exists, it adds the
 * dialog-modal-frame extended style and forces the frame to redraw. It then clears both the small
 * and the big icon. AllowMinimize and AllowMaximize toggle the minimize and maximize box bits in
 * the window style. Changes made before the handle exists are held back by _isSourceInitialized
 * and applied at the end of OnSourceInitialized.
 */
using System;

namespace ObdaLio
{
    using System;
    using System.Windows;
    using System.Windows.Interop;
    using System.Runtime.InteropServices;

    public class IconlessWindow : Window
    {
        #region win32 imports
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(
            IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(
            IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
        #endregion

        private bool _allowMinimize;
        private bool _allowMaximize;
        /// <summary>
        /// Stays false until the handle exists; before then WindowInteropHelper.Handle is zero and
        /// the style calls would have no window.
        /// </summary>
        private bool _isSourceInitialized = false;

        public bool AllowMinimize
        {
            get
            {
                return _allowMinimize;
            }
            set
            {
                // An unchanged value returns early and skips the Win32 calls.
                if (this._allowMinimize == value)
                    return;

                _allowMinimize = value;
                this.UpdateButtonVisibility();
            }
        }

        public bool AllowMaximize
        {
            get
            {
                return _allowMaximize;
            }
            set
            {
                if (_allowMaximize == value)
                    return;

                _allowMaximize = value;
                this.UpdateButtonVisibility();
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            _isSourceInitialized = true;

            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            int extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            // OR keeps all existing extended style bits.
            SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
            // The flags keep the position, size and z-order. SWP_FRAMECHANGED makes the non-client
            // area recalculate, so the new style shows.
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
            // wParam 0 is ICON_SMALL and 1 is ICON_BIG; a zero icon handle removes each.
            SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
            SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
            // Both flags default to false, so unless they are set, the minimize and maximize boxes
            // are removed here.
            UpdateButtonVisibility();
        }

        private void UpdateButtonVisibility()
        {
            if (!_isSourceInitialized)
                return;

            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // For example, with AllowMaximize true and AllowMinimize false, 0x00010000 is set and
            // 0x00020000 is cleared, leaving only the maximize box.
            int windowStyle = GetWindowLong(hwnd, GWL_STYLE);

            if (this.AllowMaximize)
                windowStyle |= WS_MAXIMIZEBOX;
            else
                windowStyle &= ~WS_MAXIMIZEBOX;

            if (this.AllowMinimize)
                windowStyle |= WS_MINIMIZEBOX;
            else
                windowStyle &= ~WS_MINIMIZEBOX;

            SetWindowLong(hwnd, GWL_STYLE, windowStyle);
        }

        const int GWL_STYLE = -16;
        const int WS_MAXIMIZEBOX = 0x00010000;
        const int WS_MINIMIZEBOX = 0x00020000;
    }
}
