using System;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// A report of a collection was saved.
    /// </summary>
    public class ReportSavedEventArgs : EventArgs
    {
        /// <summary>
        /// Report is fixed here; handlers receive the saved report itself.
        /// </summary>
        public ReportSavedEventArgs(LORRIRIA.Reports.MTReport report)
        {
            Report = report;
        }

        public LORRIRIA.Reports.MTReport Report { get; private set; }
    }
}
