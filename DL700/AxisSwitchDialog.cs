/*
 * Builds a small dialog in code with one row per visible vertical axis, showing the axis's unit
 * and a Left/Right choice preset to its current side. The choices are applied only when OK is
 * pressed; closing otherwise leaves the axes as they were.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Research.DynamicDataDisplay.Charts;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA
{
	/// <summary>Manage axes: puts each shown vertical axis of a graph (one per unit) on the left or the right side.</summary>
	public class AxisSwitchDialog : Window
	{
		public AxisSwitchDialog(MTGraph graph)
		{
			Title = GraphCommands.ManageAxes.Text;
			SizeToContent = SizeToContent.WidthAndHeight;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			var panel = new StackPanel { Margin = new Thickness(8) };
			// Axes whose plotter is hidden get no row and keep their side. ToList makes the lazy
			// Select run now, so the rows are added to the panel once and the pairs can be read
			// back in the OK handler.
			var choices = graph.Axes.Where(a => a.Plotter.Visibility == Visibility.Visible).Select(axis =>
			{
				var row = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
				var side = new ComboBox { ItemsSource = new[] { AxisPlacement.Left, AxisPlacement.Right }, SelectedItem = axis.Axis.Placement, MinWidth = 80 };
				DockPanel.SetDock(side, Dock.Right);
				row.Children.Add(side);
				row.Children.Add(new TextBlock { Text = axis.DisplayUnit.ToString(), Margin = new Thickness(0, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center });
				panel.Children.Add(row);
				return new { axis, side };
			}).ToList();
			var ok = new Button { Content = Properties.Resources.OK, IsDefault = true, MinWidth = 75, HorizontalAlignment = HorizontalAlignment.Right };
			ok.Click += (s, e) =>
			{
				foreach (var c in choices)
					c.axis.Axis.Placement = c.axis.Title.Placement = c.axis.Navigation.Placement = (AxisPlacement)c.side.SelectedItem;
				DialogResult = true;
			};
			panel.Children.Add(ok);
			Content = panel;
		}
	}
}
