using System.Collections.Generic;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// The part of a grid printed on one page: the columns from <see cref="ColumnStartIndex"/> and the row blocks to show.
    /// </summary>
    public class GridDataSource<T>
    {
        public GridDataSource()
        {
            // Starts with an empty list, never null, so row blocks can be added right away.
            ItemsSources = new List<IEnumerable<T>>();
        }

        public int ColumnStartIndex { get; set; }

        public int ColumnCount { get; set; }

        public List<IEnumerable<T>> ItemsSources { get; private set; }
    }
}
