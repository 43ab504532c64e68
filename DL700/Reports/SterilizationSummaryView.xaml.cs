/*
 * Code-behind for the sterilization summary view; it only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports
{
    public partial class SterilizationSummaryView : UserControl
    {
        public SterilizationSummaryView()
        {
            InitializeComponent();
        }
    }
}
