using VelleNix.Units;
using VelleNix.Data;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.Reports.Statistics.Threshold_Range_Source;
using LORRIRIA.Temperature.Units;
using LORRIRIA.UI_Components.Popups.Threshold;
using LORRIRIA.UI_Components.Popups;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Polling;

namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    public partial class ChangeOverTimeTemplate : UserControl
    {
        public ChangeOverTimeTemplate()
        {
            InitializeComponent();
        }
    }
}
