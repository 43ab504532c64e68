/*
 * Builds an Excel workbook from a report and either opens it from a temporary file or saves it to
 * a given path. Export and Save each create a fresh package, call the inherited ExportInternal,
 * then write the package and dispose it. The protected overrides share three pieces of state:
 * currentWorksheet, currentCells as the active selection, and currentChart. A worksheet must be
 * current before any cell call, a Select method must run before the SelectedCells methods, and
 * CreateChart must run before the chart is filled or selected.
 */
using System;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Chart;
using OfficeOpenXml.Style;
using LORRIRIA.Reports.Grid;
using System.Drawing;
using LORRIRIA.Reports;
using LORRIRIA.Properties;

namespace LORRIRIA.Exporters
{
    public sealed class OpenXmlExporter : DataExporter
    {
        #region Data
        private ExcelPackage pkg;

        private ExcelWorksheet currentWorksheet;
        private ExcelRangeBase currentCells;
        private ExcelRow currentRow;
        private ExcelChartsheet currentChart;
        #endregion

        public OpenXmlExporter(MTReport report) : base(report)
        {
        }

        #region Public Methods
        public override void Export()
        {
            try
            {
                pkg = new ExcelPackage();
                ExportInternal();

                // The tick count makes the file name unique for each export, so repeated exports
                // do not overwrite each other; the file is then opened by whatever program is
                // associated with .xlsx.
                string tmpPath = Path.Combine(Path.GetTempPath(), string.Format(@"LORRIRIA_ExcelExport_{0}.xlsx", DateTime.Now.Ticks));
                pkg.SaveAs(new FileInfo(tmpPath));
                System.Diagnostics.Process.Start(tmpPath); 
            }
			finally
			{
				// Disposing in finally releases the package even when building or saving throws.
				pkg.Dispose();
			}
        }

        public override void Save(string filePath)
        {
            try
            {
                pkg = new ExcelPackage();
                ExportInternal();

                pkg.SaveAs(new FileInfo(filePath));
            }
            finally
            {
                pkg.Dispose();
            }
        }

        /// <summary>
        /// With several sheets, the selector receives "1", "2" and so on (count 3 gives "1", "2",
        /// "3"), and no sheet becomes current, so SelectWorksheet must follow. With one sheet, it
        /// receives an empty string and that sheet becomes current at once.
        /// </summary>
        protected override void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector)
        {
            if (worksheetCount > 1)
            {
                string name = string.Empty;
                for (int i = 1; i <= worksheetCount; ++i)
                {
                    string dataName = nameSelector(i.ToString());
                    pkg.Workbook.Worksheets.Add(dataName);
                }
            }
            else
            {
                string name = nameSelector(string.Empty);
                currentWorksheet = pkg.Workbook.Worksheets.Add(name);
            }
        }

        protected override void SelectWorksheet(int index)
        {
            currentWorksheet = pkg.Workbook.Worksheets[index];
            currentWorksheet.Select();
        }

		protected override void PopulateCell(int row, int column, object value)
		{
			// insert data stuff
			currentWorksheet.Cells[row, column].Value = value;
		}

        protected override void AnnotateCell(int row, int column, string value)
        {
            // insert data stuff
            currentWorksheet.Cells[row, column].AddComment( value, string.Empty);
        }
		#endregion

		#region Private Methods
        /// <summary>
        /// Start is (row, column) and size is (rows, columns). For example, start (8,2) with size
        /// (3,4) selects rows 8–10 and columns 2–5.
        /// </summary>
        protected override void SelectCellRange(Tuple<int, int> startCell, Tuple<int, int> size)
        {
            currentCells = currentWorksheet.Cells[startCell.Item1, startCell.Item2,
                startCell.Item1 + size.Item1 - 1, startCell.Item2 + size.Item2 - 1];
        }

        protected override void InsertRow(int index)
        {
            currentWorksheet.InsertRow(index, 1);
        }

        protected override void SelectRow(int rowIndex)
        {
            // The selection runs from column 1 to the last used column, so the sheet must already
            // hold data for Dimension to give a column count.
            currentCells = currentWorksheet.Cells[rowIndex, 1, rowIndex, currentWorksheet.Dimension.Columns];
        }

        protected override void MergeSelectedCells()
        {
            currentCells.Merge = true;
        }

        protected override void FormatSelectedCellsAsMarkerRow()
        {
            // Left-align text
            currentCells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;

            // Make text bold
            currentCells.Style.Font.Bold = true;

            // Set shading
            Color color = Color.FromArgb(0xCC, 0xCC, 0xCC);
            currentCells.Style.Fill.PatternType = ExcelFillStyle.Solid;
            currentCells.Style.Fill.BackgroundColor.SetColor(color);
        }

        protected override void FreezeDescriptionRows()
        {
            // Freezing at row 8 keeps rows 1–7 in view and freezes no columns. These are the same
            // header rows the chart series skip.
            currentWorksheet.View.FreezePanes(8, 1);
        }

        protected override void SetFontStyleSelectedCells(FontStyles style)
        {
            // Each flag is tested on its own, and any style left out is switched off. A later call
            // can therefore clear the bold that FormatSelectedCellsAsMarkerRow set.
            currentCells.Style.Font.Bold = ((style & FontStyles.Bold) == FontStyles.Bold);
            currentCells.Style.Font.Italic = ((style & FontStyles.Italic) == FontStyles.Italic);
            currentCells.Style.Font.UnderLine = ((style & FontStyles.Underline) == FontStyles.Underline);
        }

        protected override void FormatSelectedCells(string numberFormat)
        {
            currentCells.Style.Numberformat.Format = numberFormat;
        }

        protected override void FormatSelectedCellsAsDataHeaders()
        {
            currentCells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            currentCells.Style.Border.Bottom.Style = ExcelBorderStyle.Medium;
        }

        protected override void SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment alignment)
        {
            ExcelHorizontalAlignment horiz;
            switch (alignment)
            {
                case CellHorizontalAlignment.Center:
                    horiz = ExcelHorizontalAlignment.Center;
                    break;
                case CellHorizontalAlignment.Left:
                    horiz = ExcelHorizontalAlignment.Left;
                    break;
                case CellHorizontalAlignment.Right:
                    horiz = ExcelHorizontalAlignment.Right;
                    break;
                // Any other alignment value falls back to Excel's General alignment.
                default:
                    horiz = ExcelHorizontalAlignment.General;
                    break;
            }
            currentCells.Style.HorizontalAlignment = horiz;
        }

		protected override void AutofitAllColumns()
		{
            // Only rows 1–100 are measured, so longer content below row 100 does not widen
            // columns.
            currentWorksheet.Cells[1, 1, 100, currentWorksheet.Dimension.Columns].AutoFitColumns();
		}

        protected override void PopulateSelectedCells(object value)
        {
            currentCells.Value = value;
        }

        protected override void ShiftSelection(int verticalOffset, int horizontalOffset)
        {
            // The selection keeps its size and moves by the offsets; (1,0) moves it down one row.
            currentCells = currentCells.Offset(verticalOffset, horizontalOffset);
        }

        protected override void CreateChart(string name)
        {
            // The chart gets its own chart sheet as an XY scatter with lines. It is placed before
            // the current data sheet, so a worksheet must already be current.
            this.currentChart = pkg.Workbook.Worksheets.AddChart(name, eChartType.XYScatterLines);
            pkg.Workbook.Worksheets.MoveBefore(name, currentWorksheet.Name);
        }

        protected override void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount,
            int rowCount, int predefinedColumns)
        {
            ExcelChart chart = this.currentChart.Chart;
            string fontStyle = "Calibri";

            Font titleFont = new Font(fontStyle, 9, FontStyle.Bold);
            // .NET writes the AM/PM designator as "tt", while Excel number formats expect "AM/PM".
            string dateTimeFormat = Helpers.GetDateTimeFormat().Replace("tt", "AM/PM");

            chart.Title.Text = grid.Title;
            chart.Title.Font.SetFromFont(new Font(fontStyle, 16, FontStyle.Bold));

            chart.XAxis.Font.Size = 8;
            chart.XAxis.Format = dateTimeFormat;
            chart.XAxis.TickLabelPosition = eTickLabelPosition.Low;
            chart.XAxis.Title.Text = Resources.DateAndTime;
            chart.XAxis.Title.Font.SetFromFont(titleFont);
            chart.XAxis.MajorTickMark = eAxisTickMark.Out;
            chart.XAxis.MinorTickMark = eAxisTickMark.None;

            chart.YAxis.Font.Size = 8;
            chart.YAxis.Title.Text = Resources.Value;
            chart.YAxis.Title.Font.SetFromFont(titleFont);
            chart.YAxis.MajorTickMark = eAxisTickMark.Out;
            chart.YAxis.MinorTickMark = eAxisTickMark.None;

            // Create series
            int location = predefinedColumns;
            // Each grid child adds one series: Y values come from column predefinedColumns+1+i and
            // X values from column 2, both from row 8 to the last used row. With predefinedColumns
            // 2 and three children, the series use columns 3, 4 and 5. Each header joins the
            // child's text with that column's row 7 cell.
            for (int i = 0; i < grid.Children.Count; ++i)
            {
                ++location;
                var series = chart.Series.Add(
                        currentWorksheet.Cells[8, location, currentWorksheet.Dimension.Rows, location],
                        currentWorksheet.Cells[8, 2, currentWorksheet.Dimension.Rows, 2]);
                series.Header = grid.Children[i].ChannelHeaderText + " " + currentWorksheet.Cells[7, location].Value;
            }

            // Set some defaults
            chart.Legend.Font.Size = 9;

            // The generated chart XML is edited directly to add baseline="0" to text run
            // properties. The first replacement only matches runs whose sole attribute is
            // lang="en-US", and the second adds default run properties to paragraphs that follow
            // an empty list style.
            var node = chart.ChartXml.DocumentElement.GetElementsByTagName("c:chart")[0];
            node.InnerXml = node.InnerXml.Replace(@"<a:rPr lang=""en-US""/>", "<a:rPr lang=\"en-US\" baseline=\"0\"/>");
            node.InnerXml = node.InnerXml.Replace("<a:lstStyle/><a:p>", "<a:lstStyle/><a:p><a:pPr><a:defRPr baseline=\"0\"/></a:pPr>");
        }

        protected override void SelectChart()
        {
            // This makes the chart sheet the selected tab of the workbook.
            currentChart.Select();
        }
        #endregion
    }
}
