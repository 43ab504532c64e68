using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LORRIRIA
{
	/// <summary>A small notice shown at the bottom right of the screen, over other windows, that closes itself after a while or on a click.</summary>
	public class ToastNotifyBox : Window
	{
		public ToastNotifyBox(string title, string message)
		{
			Title = title;
			Topmost = true;
			// The toast does not take focus away from the window the user is working in.
			ShowActivated = false;
			ShowInTaskbar = false;
			ResizeMode = ResizeMode.NoResize;
			WindowStyle = WindowStyle.ToolWindow;
			Width = 360;
			SizeToContent = SizeToContent.Height;
			Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) };
			MouseDown += (s, e) => Close();
			Loaded += (s, e) =>
			{
				// Placement waits for Loaded because ActualWidth and ActualHeight are only known
				// after layout. The 8 keeps the toast clear of the work-area edge.
				Left = SystemParameters.WorkArea.Right - ActualWidth - 8;
				Top = SystemParameters.WorkArea.Bottom - ActualHeight - 8;
				var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(10) };
				// The timer is stopped before Close so Tick cannot fire again on a closed window.
				timer.Tick += (t, a) => { timer.Stop(); Close(); };
				timer.Start();
			};
		}
	}
}
