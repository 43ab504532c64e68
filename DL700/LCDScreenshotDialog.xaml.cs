/*
 * Dialog that shows a captured image of a device's display and lets the user copy it, press device
 * buttons, resize the view and refresh it on a timer. Every capture goes through LoadImage, which
 * turns a GDI bitmap from the device into a WPF image on the UI thread. Auto-refresh uses a
 * one-shot thread-pool timer that re-arms itself in its callback. The timer field is shared
 * between the UI handlers, the callback and closing, which all stop and clear it in the same
 * order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using VelleNix;
using System.Threading;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for LCDScreenshotDialog.xaml
    /// </summary>
    public partial class LCDScreenshotDialog : Window
    {
        Timer timer = null;
        /// <summary>
        /// Default view size in device-independent units: 404 wide by 212 high; resizing scales
        /// both by the same factor.
        /// </summary>
        int defaultHeight = 212;
        int defaultWidth = 404;
        VelleNix.Device_2000Series currentDevice = null;
        /// <summary>
        /// Auto-refresh interval in seconds, multiplied by 1000 when the timer is armed.
        /// </summary>
        int refreshTime = 5;

        public LCDScreenshotDialog(Device device)
        {
            InitializeComponent();
            currentDevice = device as VelleNix.Device_2000Series;
            // The first capture is taken while the dialog is being built, so it opens with an
            // image already shown.
            LoadImage();
        }

        private void capScreen_Click(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetImage(imgScreenshot.Source as BitmapSource);
        }

        private void LoadImage()
        {
            var bm = currentDevice.GetDisplayImage();
            if (bm == null)
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.UnableToGenerateDisplay);
                return;
            }
            IntPtr hBitmap = bm.GetHbitmap();

            // Invoke runs synchronously on the UI thread, so the image element is only touched
            // there even when this runs from the timer callback, and the bitmap source is created
            // before the handle below is freed.
            this.Dispatcher.Invoke(new Action(() => imgScreenshot.Source =
                    System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions())), null);
            // GetHbitmap creates a separate GDI handle that must be freed here; it is only
            // released after the synchronous Invoke has copied it into the bitmap source.
            NativeMethods.DeleteObject(hBitmap);
            bm.Dispose();
        }

        private void btnUI_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds an LCDButton value; it is cast to a byte command for the
            // device, and a fresh capture then shows the display's reaction.
            currentDevice.SendUICommand((byte)(LCDButton)((Button)sender).Tag);
            LoadImage();
        }

        private void btn11_Click(object sender, RoutedEventArgs e)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            // Sizes the image and its border to the bitmap source's own width and height, and
            // SizeToContent lets the window wrap that size.
            imgScreenshot.Width = border.Width = imgScreenshot.Source.Width;
            imgScreenshot.Height = border.Height = imgScreenshot.Source.Height;
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            imgScreenshot.Width = border.Width = defaultWidth;
            imgScreenshot.Height = border.Height = defaultHeight;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes that fire before the window is loaded are ignored.
            if (!this.IsLoaded)
                return;
            double factor;
            double scaleH = e.NewSize.Height / this.MinHeight;
            double scaleW = e.NewSize.Width / this.MinWidth;

            // Takes the larger of the two ratios so the image keeps its 404:212 aspect; for
            // example, if the new size were twice MinHeight and 1.4 times MinWidth, the factor 2
            // gives 808 by 424.
            factor = Math.Max(scaleH, scaleW);
            imgScreenshot.Width = border.Width = defaultWidth * factor;
            imgScreenshot.Height = border.Height = defaultHeight * factor;
        }

        private void cbAutoRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (cbAutoRefresh.IsChecked.Value)
            {
                if (timer == null)
                {
                    btnCapture.IsEnabled = false;
                    // Period -1 makes this a one-shot timer; with refreshTime 5 the first tick
                    // fires after 5000 ms, and the callback re-arms it each time.
                    timer = new Timer(refreshCallback, null, refreshTime * 1000, -1);
                }
                return;
            }

            if (timer != null)
            {
                // Stopping before disposing keeps a pending tick from firing; clearing the field
                // tells a running callback to stop.
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                timer.Dispose();
                timer = null;
                btnCapture.IsEnabled = true;
            }
        }

        private void refreshCallback(object sender)
        {
            // Reads the shared field once, so a concurrent stop that sets it to null cannot cause
            // a null reference here.
            var t = timer;
            if (t == null)
                return;
            try
            {
                // Re-arms before capturing, so the next tick comes refreshTime seconds after this
                // one begins, and a change to refreshTime takes effect from the next re-arm.
                bool success = t.Change(refreshTime * 1000, -1);
            }
            catch (ObjectDisposedException)
            {
                // The timer was disposed between the read and Change, so auto-refresh has been
                // stopped and no capture is taken.
                return;
            }
            LoadImage();
        }

        private void refreshTime_ValueChanged(object sender, EventArgs e)
        {
            // Only updates the interval; a timer already running keeps its current wait until the
            // callback re-arms it.
            refreshTime = txtRefreshTime.Value.Value;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (timer != null)
            {
                // Stops and disposes the timer so no callback captures after the dialog has
                // closed.
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                timer.Dispose();
                timer = null;
            }
        }
    }
}
