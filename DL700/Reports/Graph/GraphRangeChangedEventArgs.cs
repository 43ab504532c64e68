/*
 * Event data that carries a single Unit value, set once in the constructor.
 */
using System;

namespace LORRIRIA.Reports.Graph
{
    public class GraphRangeChangedEventArgs : EventArgs
    {
        public GraphRangeChangedEventArgs(VelleNix.Units.Unit unit)
        {
            Unit = unit;
        }

        public VelleNix.Units.Unit Unit { get; private set; }
    }
}
