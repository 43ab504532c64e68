/*
 * Code-behind for the sterilization user control; its constructor only loads the XAML, which holds
 * all of the control's layout and bindings.
 */
using VelleNix.Units;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    /// <summary>
    /// Interaction logic for SterilizationTemplate.xaml
    /// </summary>
    public partial class SterilizationTemplate : UserControl
    {
        public SterilizationTemplate()
        {
            InitializeComponent();
        }
    }
}
