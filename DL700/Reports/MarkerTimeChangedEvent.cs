/*
 * Handler signature for a marker time change; it receives the TimeMarker itself and the event
 * arguments.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using VelleNix.Units;
using MTCommon;

namespace LORRIRIA.Reports
{
    public delegate void MarkerTimeChangedEventHandler(TimeMarker marker, MarkerTimeChangedEventArgs e);
}
