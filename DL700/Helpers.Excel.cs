using System.Globalization;
using System.Threading;
using LORRIRIA.Exporters;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    public static partial class Helpers
    {
        /// <summary>Copies the report's readings into a new Excel workbook (run on a worker thread, in the user's culture).</summary>
        public static void CopyToExcel(MTReport report, int maxRows, bool displayChart, bool crop, CultureInfo culture)
        {
            // Set on the calling thread so that numbers and dates in the workbook follow the given
            // culture. The thread keeps this culture after the export.
            Thread.CurrentThread.CurrentCulture = culture;
            new ExcelExporter(report) { MaxRowsPerWorksheet = maxRows, GenerateChart = displayChart, CropToSelected = crop }.Export();
        }
    }
}
