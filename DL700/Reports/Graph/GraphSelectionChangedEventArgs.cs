/*
 * Event data that carries a single integer index, set once in the constructor.
 */
using System;

namespace LORRIRIA.Reports.Graph
{
    public class GraphSelectionChangedEventArgs : EventArgs
    {
        public GraphSelectionChangedEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
