using System;

namespace LORRIRIA.Reports.Graph
{
    public class GraphRangeChangedEventArgs : EventArgs
    {
        public VelleNix.Units.Unit Unit { get; private set; }
    }
}
