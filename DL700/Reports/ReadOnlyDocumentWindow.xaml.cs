/*
 * A docking document window that loads its XAML layout and passes dock site, name, title, image
 * and content to the base window.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;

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

		/// <summary>
		/// Chains with null name, title, image and content.
		/// </summary>
		public ReadOnlyDocumentWindow(DockSite dockSite) : this(dockSite, null, null, null, null) { }

		public ReadOnlyDocumentWindow(DockSite dockSite, string name, string title, System.Windows.Media.ImageSource image, object content)
			: base(dockSite, name, title, image, content)
		{
			InitializeComponent();
		}
	}
}
