using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
	/// <summary>Print preview: the report's pages as they will print, the page size, orientation and margins, the legend
	/// switch, keeping the settings as the default of the report type, and printing.</summary>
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
			var setDefault = new Button { Content = Properties.Resources.SetAsDefault, Command = viewModel.SetDefaultCommand, Margin = new Thickness(4) };
			var settings = new StackPanel { Orientation = Orientation.Horizontal };
			foreach (var setting in new[] { new[] { PrintingRes.PageSizeColon, "AvailablePageSizes", "SelectedPageSize" },
				new[] { PrintingRes.OrientationColon, "Orientations", "SelectedOrientation" }, new[] { PrintingRes.MarginsColon, "Thicknesses", "SelectedThickness" } })
			{
				settings.Children.Add(new TextBlock { Text = setting[0], Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center });
				var choice = new ComboBox { DisplayMemberPath = "Text", Margin = new Thickness(4), MinWidth = 100 };
				choice.SetBinding(ItemsControl.ItemsSourceProperty, "SettingsViewModel." + setting[1]);
				choice.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, "SettingsViewModel." + setting[2]);
				settings.Children.Add(choice);
			}
			var bar = new DockPanel();
			DockPanel.SetDock(print, Dock.Right);
			DockPanel.SetDock(setDefault, Dock.Right);
			bar.Children.Add(print);
			bar.Children.Add(setDefault);
			bar.Children.Add(settings);
			bar.Children.Add(legend);
			var panel = new DockPanel();
			DockPanel.SetDock(bar, Dock.Top);
			panel.Children.Add(bar);
			panel.Children.Add(viewer);
			Content = panel;
		}
	}
}
