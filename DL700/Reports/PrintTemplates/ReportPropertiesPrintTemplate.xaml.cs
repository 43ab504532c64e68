using System.Windows.Controls;

namespace LORRIRIA.Reports.PrintTemplates
{
	/// <summary>
	/// Interaction logic for ReportPropertiesPrintTemplate.xaml
	/// </summary>
	public partial class ReportPropertiesPrintTemplate : UserControl
	{
		public ReportPropertiesPrintTemplate()
		{
			// Loads the markup from ReportPropertiesPrintTemplate.xaml; the XAML defines the whole
			// template.
			InitializeComponent();
		}
	}
}
