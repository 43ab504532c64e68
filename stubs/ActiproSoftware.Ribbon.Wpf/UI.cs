// Stand-in for Actipro Ribbon's screen tips (not to be had): a tool tip that may name a help topic, and the one open now.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon.UI
{
    public class ScreenTip : ToolTip
    {
        /// <summary>The help topic of the control the tip is about.</summary>
        public Uri HelpUri { get; set; }

        protected override void OnOpened(RoutedEventArgs e) { base.OnOpened(e); ScreenTipService.CurrentScreenTip = this; }

        protected override void OnClosed(RoutedEventArgs e)
        {
            base.OnClosed(e);
            if (ScreenTipService.CurrentScreenTip == this) ScreenTipService.CurrentScreenTip = null;
        }
    }

    public static class ScreenTipService
    {
        /// <summary>The screen tip that is open now (null when none is).</summary>
        public static ScreenTip CurrentScreenTip { get; internal set; }
    }
}
