/*
 * Code-behind for a property panel user control; its constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for TimeMarkerCollectionPropertyPanel.xaml
    /// </summary>
    public partial class TimeMarkerCollectionPropertyPanel : UserControl
    {
        public TimeMarkerCollectionPropertyPanel()
        {
            InitializeComponent();
        }
    }
}
