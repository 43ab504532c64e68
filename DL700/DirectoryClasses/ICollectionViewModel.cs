/*
 * Lets a view model expose its report collection for reading only.
 */
using LORRIRIA.Reports;

namespace LORRIRIA.DirectoryClasses
{
    public interface ICollectionViewModel
    {
        MTReportCollection Collection { get; }
    }
}
