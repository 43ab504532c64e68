/*
 * Contract for elements tied to a report, with callbacks for attaching and detaching.
 */
namespace LORRIRIA.Reports
{
    public interface IReportElement<T> where T : MTReport
    {
        T Report { get; }

        void OnReportAttached(T report);

        void OnReportDetached(T report);
    }
}
