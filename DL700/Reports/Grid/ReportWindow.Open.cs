using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Docking;

namespace LORRIRIA.Reports.Grid
{
	public partial class ReportWindow
	{
		/// <summary>A document window of the main window's dock site showing <paramref name="report"/> (its view is the window's content) under its title.</summary>
		public ReportWindow(DockSite dockSite, MTReport report) : base(dockSite)
		{
			InitializeComponent();
			ReportItem = report;
			DataContext = report;
			Content = report.Content;
			// A binding rather than a one-time copy, so the window title follows later changes to
			// the report's title.
			SetBinding(TitleProperty, new Binding("Title") { Source = report });
		}
	}
}
