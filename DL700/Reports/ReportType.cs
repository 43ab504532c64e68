/*
 * Kinds of report. Every member except CollectionHeader has a LocalizableDescription key in
 * Resources, and the key need not match the member name: Report uses RibbonReportTabLabel and Grid
 * uses DataTable.
 */
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Properties;
using ObdaLio.Helpers;

namespace LORRIRIA.Reports
{
    #region ===> Enums <===
    #region ReportType
    ///<summary>
    /// Indicates the type of report.
    ///</summary>
    public enum ReportType
    {
        [MTCommon.LocalizableDescription("RibbonReportTabLabel", typeof(Resources))]
        Report,
        [MTCommon.LocalizableDescription("Graph", typeof(Resources))]
        Graph,
        [MTCommon.LocalizableDescription("DataTable", typeof(Resources))]
        Grid,
        [MTCommon.LocalizableDescription("Statistics", typeof(Resources))]
        Statistics,
        CollectionHeader
    }
    #endregion
    #endregion
}
