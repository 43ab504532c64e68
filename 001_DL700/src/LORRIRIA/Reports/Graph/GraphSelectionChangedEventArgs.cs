using System;

namespace LORRIRIA.Reports.Graph
{
    public class GraphSelectionChangedEventArgs : EventArgs
    {
        public int Index { get; private set; }
    }
}
