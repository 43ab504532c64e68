/*
 * Code-behind for a print view user control; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for TimeMarkerCollectionPrintView.xaml
    /// </summary>
    public partial class TimeMarkerCollectionPrintView : UserControl
    {
        public TimeMarkerCollectionPrintView()
        {
            InitializeComponent();
        }
    }
}
