/*
 * Contract exposing a read-only flag for whether an object is modified.
 */
namespace LORRIRIA.Reports
{
    public interface IReportModifications
    {
        bool Modified { get; }
    }
}
