using VelleNix.Units;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.UI_Components.Popups.Threshold;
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
    }
}
