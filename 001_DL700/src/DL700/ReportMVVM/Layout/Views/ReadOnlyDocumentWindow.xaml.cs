using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using LORRIRIA.Business.CollectionsView;
using LORRIRIA.Controls.Behaviors;
using LORRIRIA.Controls.Visual_Elements;

namespace LORRIRIA.Reports
{
	/// <summary>
	/// Interaction logic for ReadOnlyDocumentWindow.xaml
	/// </summary>
	public partial class ReadOnlyDocumentWindow : DocumentWindow
	{
		public ReadOnlyDocumentWindow()
		{
			InitializeComponent();
		}
	}
}
