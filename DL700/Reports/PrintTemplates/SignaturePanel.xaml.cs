using System.Windows.Controls;

namespace LORRIRIA.Reports.PrintTemplates
{
	/// <summary>
	/// Interaction logic for SignaturePanel.xaml
	/// </summary>
	public partial class SignaturePanel : UserControl
	{
		public SignaturePanel()
		{
			// Loads the markup from SignaturePanel.xaml; the XAML defines the whole panel.
			InitializeComponent();
		}
	}
}
