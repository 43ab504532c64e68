/*
 * Adds an attached bool property for windows that keeps an unloaded window centred on the work
 * area while its size settles, then stops content-driven resizing. Setting it true hooks
 * SizeChanged and Loaded, and setting it false unhooks both. Before Loaded completes, each size
 * change recomputes Left and Top from the current actual size. After load, SizeToContent is
 * switched to Manual at ContextIdle priority, so the window keeps the size it reached and later
 * content changes no longer resize it.
 */
using System.Windows;
using System.Windows.Threading;
using System;

namespace LORRIRIA
{
    /// <summary>
    /// AttachedProperty set to a window that will center the window whenever it's size changes.
    /// </summary>
    public static class CenterOnSizeChangeBehavior
    {
        public static readonly DependencyProperty CenterOnSizeChangeProperty =
            DependencyProperty.RegisterAttached("CenterOnSizeChange", typeof(bool), typeof(CenterOnSizeChangeBehavior),
            new UIPropertyMetadata(false, OnCenterOnSizeChangePropertyChanged));

        public static bool GetCenterOnSizeChange(DependencyObject obj)
        {
            return (bool)obj.GetValue(CenterOnSizeChangeProperty);
        }

        public static void SetCenterOnSizeChange(DependencyObject obj, bool value)
        {
            obj.SetValue(CenterOnSizeChangeProperty, value);
        }

        /// <summary>
        /// Only Window targets are wired; on any other element the property is stored but has no
        /// effect.
        /// </summary>
        private static void OnCenterOnSizeChangePropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs args)
        {
            Window window = dpo as Window;

            if (window != null)
            {
                if ((bool)args.NewValue)
                {
                    window.SizeChanged += OnWindowSizeChanged;
                    window.Loaded += OnWindowLoaded;
                }
                else
                {
                    window.SizeChanged -= OnWindowSizeChanged;
                    window.Loaded -= OnWindowLoaded;
                }
            }
        }

        // Use Dispatcher here since we want the window to resize itself to content size
        // after the OnLoaded call finishes.
        private static void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            Window window = sender as Window;

            // Manual freezes the current size; until this runs, the window may still grow to fit
            // its content.
            window.Dispatcher.BeginInvoke(new Action(() => window.SizeToContent = SizeToContent.Manual), 
                DispatcherPriority.ContextIdle, null);
        }

        private static void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window window = sender as Window;

            // Restricted to the unloaded phase so a resize after the window is shown does not move
            // it back to the centre.
            if (!window.IsLoaded)
            {
                // Manual startup location makes WPF honour the Left and Top set below instead of
                // its own placement.
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Example: work area 1920 wide starting at 0 and window 800 wide gives Left =
                // (1920 - 800) / 2 + 0 = 560; adding the work area's origin keeps the window
                // inside it when the taskbar is on the left or top.
                window.Left = (SystemParameters.WorkArea.Width - window.ActualWidth) / 2 + SystemParameters.WorkArea.Left;
                window.Top = (SystemParameters.WorkArea.Height - window.ActualHeight) / 2 + SystemParameters.WorkArea.Top;
            }
        }
    }
}
