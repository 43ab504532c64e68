using System.Windows.Controls;
using DynamicDataDisplay;
using DynamicDataDisplay.Common.Auxiliary;
using System.Windows;
using System.Windows.Controls.Primitives;
using DynamicDataDisplay.Charts.Markers;
using DynamicDataDisplay.Charts;
using VelleNix.Units;
using MTCommon;
using LORRIRIA.Managers;

namespace LORRIRIA.Reports
{
    public delegate void MarkerTimeChangedEventHandler(TimeMarker marker, MarkerTimeChangedEventArgs e);
}
