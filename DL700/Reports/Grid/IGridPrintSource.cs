/*
 * Supplies the rows for grid printing in DataObject, together with two read-only lists of property
 * descriptions, Properties and ReoccurringProperties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace LORRIRIA.Reports.Grid
{
    public interface IGridPrintSource<T>
    {
        ReadOnlyCollection<PropertyDescription> Properties { get; }
        ReadOnlyCollection<PropertyDescription> ReoccurringProperties { get; }
        IList<T> DataObject { get; }
    }
}
