using System.Windows.Controls;

namespace LORRIRIA.Reports.PrintTemplates
{
	/// <summary>
	/// Interaction logic for StatisticsPrintTemplate.xaml
	/// </summary>
	public partial class StatisticsPrintTemplate : UserControl
	{
		public StatisticsPrintTemplate()
		{
			// Loads the markup from StatisticsPrintTemplate.xaml; the XAML defines the whole
			// template.
			InitializeComponent();
		}
	}
}
