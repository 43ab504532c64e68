using System;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    /// <summary>The reports a create-reports action makes.</summary>
    [Flags]
    public enum ReportCreationTypes
    {
        /// <summary>
        /// Powers of two, so values can be combined; for example, Graph | Statistics is 5.
        /// </summary>
        None = 0,
        Graph = 1,
        Grid = 2,
        Statistics = 4
    }

    /// <summary>Where a create-reports action saves its reports.</summary>
    [Flags]
    public enum ReportSaveLocations
    {
        /// <summary>
        /// Combinable; Database | File is 3.
        /// </summary>
        None = 0,
        Database = 1,
        File = 2
    }
}
