using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Windows.Controls;
using System.Windows;

namespace LORRIRIA.Reports.Statistics
{
    public partial class StatisticPropertyPanel : UserControl
    {
    }
}
