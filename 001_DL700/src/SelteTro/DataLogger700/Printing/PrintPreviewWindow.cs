using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
	/// <summary>Print preview: the report's pages as they will print, the legend switch, and printing.</summary>
	public class PrintPreviewWindow : Window
	{
		public PrintPreviewWindow(PrintPreviewViewModel viewModel)
		{
			DataContext = viewModel;
			Title = PrintingRes.PrintPreview;
			Width = 900;
			Height = 700;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			var viewer = new DocumentViewer();
			viewer.SetBinding(DocumentViewer.DocumentProperty, "Document");
			var legend = new CheckBox { Content = PrintingRes.DisplayLegend, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
			legend.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, "ShowLegend");
			legend.SetBinding(IsEnabledProperty, "HasLegend");
			var print = new Button { Content = Properties.Resources.PrintDots, Command = viewModel.PrintMe, Margin = new Thickness(4), MinWidth = 75 };
			var bar = new DockPanel();
			DockPanel.SetDock(print, Dock.Right);
			bar.Children.Add(print);
			bar.Children.Add(legend);
			var panel = new DockPanel();
			DockPanel.SetDock(bar, Dock.Top);
			panel.Children.Add(bar);
			panel.Children.Add(viewer);
			Content = panel;
		}
	}
}
