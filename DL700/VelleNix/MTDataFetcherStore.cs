namespace VelleNix
{
    using System.Linq;
    using LORRIRIA.Reports;

    /// <summary>
    /// Fetches and stores reports in the database.
    /// </summary>
    sealed class ReportFetcherStore : LORRIRIA.Helper_Classes.DataFetcherStore<MTReport>
    {
        /// <summary>
        /// Loads the report with the given id from the database.
        /// </summary>
        /// <param name="id">The report id.</param>
        /// <returns>The report.</returns>
        protected override MTReport GetItemFromDatabase(long id)
        {
            // Whatever GetReport returns for the id, including for an unknown id, is passed
            // straight back to the base store.
            return LORRIRIA.MTDB.GetReport(id);
        }

        /// <summary>
        /// Imports the report into the database.
        /// </summary>
        /// <param name="report">The report to import.</param>
        /// <returns>The id of the imported report.</returns>
        protected override long PutItemToDatabase(MTReport report)
        {
            // The id produced by ImportReport is returned unchanged to the base store.
            return LORRIRIA.MTDB.ImportReport(report);
        }
    }
}
