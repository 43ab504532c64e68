/*
 * Builds report output in Microsoft Excel over COM automation. Export opens a visible Excel with
 * input and screen updates suspended while the workbook is built, and leaves it open for the user;
 * Save builds the same workbook in a hidden instance, saves it as .xlsx and quits. The protected
 * overrides are the steps the inherited ExportInternal calls. They share a cursor made of the
 * current workbook, worksheet, selected range and chart, so a Select or Create call must come
 * before the methods that act on that selection. DisposeCOM ends both paths by releasing every
 * held COM reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using Excel = Microsoft.Office.Interop.Excel;

namespace LORRIRIA.Exporters
{
    public sealed class ExcelExporter: DataExporter
    {
        /// <summary>
        /// Null until CreateApplication runs, and null again after DisposeCOM, so each Export or
        /// Save starts a fresh instance.
        /// </summary>
        private Excel.Application app;
        private Excel.Workbook currentWorkbook;
        private Excel._Worksheet currentWorksheet;
        /// <summary>
        /// The selection cursor: SelectCellRange, SelectRow and ShiftSelection replace it, and
        /// every "SelectedCells" method acts on whatever it holds.
        /// </summary>
        private Excel.Range currentCells;
        private Excel.Chart currentChart;

        public ExcelExporter(LORRIRIA.Reports.MTReport report) : base(report)
        {
        }

        public override void Export()
        {
            // The finally block restores interactivity even if building fails; the visible
            // instance is not quit, so the user keeps the workbook.
            try
            {
                this.CreateApplication(true);
                this.ToggleAppInteractive(false);
                this.ExportInternal();
            }
            finally
            {
                this.ToggleAppInteractive(true);
                this.DisposeCOM();
            }
        }

        public override void Save(string filePath)
        {
            // Excel is quit in the finally block whether or not the save succeeds, so no hidden
            // process is left running.
            try
            {
                this.CreateApplication(false);
                this.ExportInternal();
                this.SaveWorkbook(filePath);
            }
            finally
            {
                this.CloseApplication();
                this.DisposeCOM();
            }
        }

        protected override void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector)
        {
            // With no application this returns without making a workbook.
            if (this.app == null)
            {
                return;
            }

            this.app.DisplayAlerts = false;
            this.currentWorkbook = this.app.Workbooks.Add(Type.Missing);

            // Trims the default sheets of the new workbook from the end: with three default sheets
            // and a request for one, sheets 3 and 2 are deleted.
            while (this.currentWorkbook.Worksheets.Count > worksheetCount)
            {
                var lastWorksheet = this.currentWorkbook.Worksheets[this.currentWorkbook.Worksheets.Count] as Excel.Worksheet;
                lastWorksheet.Delete();
            }

            if (worksheetCount > 1)
            {
                Excel._Worksheet lastNewlyCreatedWorksheet = null;
                // Reuses the sheets that exist and adds the rest. Each sheet is moved after the
                // one handled before it, so the tabs end in order 1..n, named by
                // nameSelector("1"), nameSelector("2") and so on.
                for (var i = 1; i <= worksheetCount; i++)
                {
                    Excel._Worksheet worksheet = (this.currentWorkbook.Worksheets.Count >= i
                        ? this.currentWorkbook.Worksheets[i]
                        : this.currentWorkbook.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing));
                    worksheet.Name = nameSelector(i.ToString());
                    if (lastNewlyCreatedWorksheet != null)
                    {
                        worksheet.Move(Type.Missing, lastNewlyCreatedWorksheet);
                    }
                    lastNewlyCreatedWorksheet = worksheet;
                }
            }
            else
            {
                // A single sheet gets its name from the selector called with an empty string
                // instead of an index.
                this.currentWorkbook.Worksheets[1].Name = nameSelector(string.Empty);
            }
            this.currentWorksheet = this.currentWorkbook.Worksheets[1];

            // Alerts and user control follow visibility: on for Export, off for the hidden Save
            // instance.
            this.app.DisplayAlerts = this.app.Visible;
            this.app.UserControl = this.app.Visible;
        }

        protected override void SelectWorksheet(int index)
        {
            // Worksheets here come from the application, meaning the active workbook, and the
            // index is 1-based.
            this.currentWorksheet = this.app.Worksheets[index];
            this.currentWorksheet.Activate();
        }

        protected override void PopulateCell(int row, int column, object value)
        {
            this.currentWorksheet.Cells[row, column].Value = value;
        }

        protected override void AnnotateCell(int row, int column, string value)
        {
            this.currentWorksheet.Cells[row, column].AddComment(value);
        }

        protected override void SelectCellRange(Tuple<int, int> startCell, Tuple<int, int> size)
        {
            this.currentCells = this.currentWorksheet.Cells[startCell.Item1, startCell.Item2];
            // Resize keeps the top-left cell: a start of (8,2) with a size of (10,3) selects
            // B8:D17.
            this.currentCells = this.currentCells.Resize[size.Item1, size.Item2];
        }

        protected override void InsertRow(int index)
        {
            this.currentWorksheet.Cells[index, 1].EntireRow.Insert(Excel.XlInsertShiftDirection.xlShiftDown);
        }

        protected override void SelectRow(int index)
        {
            Excel.Range cell = this.currentWorksheet.Cells[index, 1];
            this.currentCells = cell.EntireRow;
        }

        protected override void MergeSelectedCells()
        {
            this.currentCells.Merge();
        }

        protected override void FormatSelectedCellsAsMarkerRow()
        {
            this.currentCells.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
            this.currentCells.Font.Bold = true;
            var dullitleGrey = Color.FromArgb(204, 204, 204);
            // ToOle turns the RGB colour into the integer OLE colour value that Interior.Color
            // expects.
            this.currentCells.Interior.Color = ColorTranslator.ToOle(dullitleGrey);
        }

        protected override void FreezeDescriptionRows()
        {
            // Selecting row 2 and freezing panes keeps row 1 fixed while scrolling. The freeze is
            // only attempted in normal view, and the selection then goes back to A1.
            var freezeRange = this.currentWorksheet["A2"].EntireRow;
            freezeRange.Select();
            if (freezeRange.Application.ActiveWindow.View == Excel.XlWindowView.xlNormalView)
            {
                freezeRange.Application.ActiveWindow.FreezePanes = true;
            }
            this.currentWorksheet["A1"].Select();
        }

        protected override void SetFontStyleSelectedCells(FontStyles style)
        {
            // Each flag is set from the bit mask, so any style not in the mask is switched off on
            // the selection.
            this.currentCells.Font.Bold = (style & FontStyles.Bold) == FontStyles.Bold;
            this.currentCells.Font.Italic = (style & FontStyles.Italic) == FontStyles.Italic;
            this.currentCells.Font.Underline = (style & FontStyles.Underline) == FontStyles.Underline;
        }

        protected override void FormatSelectedCells(string numberFormat)
        {
            this.currentCells.NumberFormat = numberFormat;
        }

        protected override void FormatSelectedCellsAsDataHeaders()
        {
            this.currentCells.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            this.currentCells.Borders[Excel.XlBordersIndex.xlEdgeBottom].Weight = Excel.XlBorderWeight.xlMedium;
            this.currentCells.Borders[Excel.XlBordersIndex.xlEdgeBottom].LineStyle = Excel.XlLineStyle.xlContinuous;
        }

        protected override void SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment alignment)
        {
            Excel.XlHAlign excelAlignment;
            switch (alignment)
            {
                case CellHorizontalAlignment.Center:
                    excelAlignment = Excel.XlHAlign.xlHAlignCenter;
                    break;
                case CellHorizontalAlignment.Left:
                    excelAlignment = Excel.XlHAlign.xlHAlignLeft;
                    break;
                case CellHorizontalAlignment.Right:
                    excelAlignment = Excel.XlHAlign.xlHAlignRight;
                    break;
                // Any other alignment value falls back to Excel's General alignment.
                default:
                    excelAlignment = Excel.XlHAlign.xlHAlignGeneral;
                    break;
            }
            this.currentCells.HorizontalAlignment = excelAlignment;
        }

        protected override void AutofitAllColumns()
        {
            this.currentWorksheet.Columns.AutoFit();
        }

        protected override void PopulateSelectedCells(object value)
        {
            this.currentCells.Value = value;
        }

        protected override void ShiftSelection(int verticalOffset, int horizontalOffset)
        {
            // Offset moves the selection by whole rows and columns and keeps its size.
            this.currentCells = this.currentCells.Offset[verticalOffset, horizontalOffset];
        }

        protected override void CreateChart(string name)
        {
            // Passing the worksheet as the first argument puts the new chart sheet before it in
            // the workbook.
            this.currentChart = this.currentWorkbook.Charts.Add(this.currentWorksheet);
            this.currentChart.Name = name;
            this.currentChart.HasTitle = true;
            this.currentChart.SizeWithWindow = true;
        }

        protected override void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount, int rowCount,
            int predefinedColumns)
        {
            this.currentChart.HasTitle = true;
            this.currentChart.ChartTitle.Text = grid.Title;
            this.currentChart.ChartTitle.Font.Size = 16;

            this.currentChart.HasLegend = true;
            this.currentChart.HasDataTable = false;
            
            this.currentWorksheet.Activate();
            this.currentChart.ChartType = Excel.XlChartType.xlXYScatterLines;

            // Format X Axis
            var xAxis =
                (this.currentChart as Excel._Chart).Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as
                    Excel.Axis;
            xAxis.TickLabels.Orientation = (Excel.XlTickLabelOrientation)(-45);
            xAxis.TickLabels.Font.Size = 8;
            // Spaces are escaped with a backslash so the Excel number format shows them as literal
            // text.
            var dateTimeFormat = Helpers.GetDateTimeFormat().Replace(" ", "\\ ");
            var xAxisNumberFormat = dateTimeFormat;
            // If any dataset reads faster than once per second, milliseconds are added to the
            // seconds so points close in time can be told apart.
            if (grid.Children.Datasets.Any(a => a.Device.ReadingRate.Seconds < 1.0))
            {
                xAxisNumberFormat = xAxisNumberFormat.Replace(":ss", ":ss.000");
            }
            xAxis.TickLabels.NumberFormat = xAxisNumberFormat;
            xAxis.TickLabelPosition = Excel.XlTickLabelPosition.xlTickLabelPositionLow;
            xAxis.HasTitle = true;
            xAxis.AxisTitle.Caption = LORRIRIA.Properties.Resources.DateAndTime;
            xAxis.AxisTitle.Font.Size = 9;

            // Format Y Axis
            var yAxis = (this.currentChart as Excel._Chart).Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
            yAxis.TickLabels.Font.Size = 8;
            yAxis.HasTitle = true;
            yAxis.AxisTitle.Caption = LORRIRIA.Properties.Resources.Value;
            yAxis.AxisTitle.Font.Size = 9;

            // Add series
            var visibleRows = grid.List.Where(a => a.Visibility == System.Windows.Visibility.Visible).ToList();
            var markers = visibleRows.OfType<MTGridMarkerRow>();
            // The last worksheet row equals the data rows plus the markers plus 7, because data
            // begins at row 8.
            var lastDataRow = rowCount + 7 + markers.Count();
            var excelCategoryRefsRanges = new List<string>();
            var firstDataRowIndex = 8;
            var lastDataPos = firstDataRowIndex;
            // Formatting with a row number gives a template such as "${0}$8" whose column
            // placeholder is filled later; getCellRefRange(8, 12) gives "${0}$8:${0}$12".
            const string cellFormat = "${{0}}${0}";
            const string cellRangeSeparator = ",";
            Func<int, int, string> getCellRefRange = (a, b) => {

                var refOne = string.Format(cellFormat, a);
                if (b <= a)
                {
                    return refOne;
                }
                var refTwo = string.Format(cellFormat, b);
                return string.Join(":", refOne, refTwo);
            };

            // Example: the visible rows are data, data, marker, data, data, and rowCount is 4, so
            // lastDataRow is 12. The marker falls on row 10, which adds 8..9 and moves the start
            // to 11. The step after the loop adds 11..12, giving "${0}$8:${0}$9,${0}$11:${0}$12".
            foreach (var markerRow in markers)
            {
                var idx = visibleRows.IndexOf(markerRow) + firstDataRowIndex;
                if (idx == lastDataPos)
                {
                    // Handle consecutive markers
                    lastDataPos++;
                    continue;
                }
                var newRange = getCellRefRange(lastDataPos, idx - 1);
                excelCategoryRefsRanges.Add(newRange);
                lastDataPos = idx + 1;
            }

            // Adds the block of data rows that follows the last marker.
            if (lastDataPos < lastDataRow)
            {
                excelCategoryRefsRanges.Add(getCellRefRange(lastDataPos, lastDataRow));
            }

            var categoryString = string.Join(cellRangeSeparator, excelCategoryRefsRanges);
            var r = channelCount;

            // Column A holds the timestamps used as X values for every series.
            var columnReference = string.Format(categoryString, "A");
            var yRange = string.Empty;
            // Channel columns start right after the predefined ones: with one predefined column
            // the first channel is column 2 (B).
            var lastColumn = predefinedColumns + 1;

            var seriesCollection = (this.currentChart as Excel._Chart).SeriesCollection();

            var visibleData = grid.Children.Where(a => a.Visible).ToList();

            // Delete all series in collection
            for (int i = seriesCollection.Count; i >= 1; i--)
            {
                seriesCollection.Item(i).Delete();
            }
            this.currentChart.Refresh();

            // Series i reads from the column of channel i and takes its name from visibleData[i],
            // so the visible children must follow the channel columns in the same order.
            for (var i = 0; i < r; i++)
            {
                var newSeries = seriesCollection.NewSeries();

                var column = GetExcelColumnName(i + lastColumn);
                yRange = string.Format(categoryString, column);
                // The series name joins the channel header text with the value in row 3 of that
                // column.
                newSeries.Name = visibleData[i].ChannelHeaderText + "(" + this.currentWorksheet[column + "3"].Value2;
                newSeries.Values = this.currentWorksheet[yRange];
                newSeries.XValues = this.currentWorksheet[columnReference];
                this.currentChart.Refresh();
            }

            this.currentChart.Legend.Font.Size = 9;
        }

        protected override void SelectChart()
        {
            this.currentChart.Activate();
        }

        private void CreateApplication(bool isAppVisible)
        {
            // Does nothing when an instance already exists, so a second call keeps the first
            // instance.
            if (this.app != null)
            {
                return;
            }

            // Create Excel Process
            this.app = (Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(LORRIRIA.Properties.Settings.Default.ExcelObjectId)));
            this.app.Visible = isAppVisible;
            this.app.UserControl = isAppVisible;
            // Alerts are turned off while workbooks already in the instance are closed, so no save
            // prompt blocks the automation.
            this.app.DisplayAlerts = false;
            foreach (Excel.Workbook workbook in this.app.Workbooks)
            {
                workbook.Close();
            }
            this.app.DisplayAlerts = isAppVisible;
        }

        private void CloseApplication()
        {
            this.app.Quit();
        }

        private void ToggleAppInteractive(bool interactive)
        {
            if (this.app == null)
            {
                return;
            }
            // Input and screen redraw are turned off and on together, which also speeds up writing
            // cells one at a time.
            this.app.Interactive = interactive;
            this.app.ScreenUpdating = interactive;
        }

        private void SaveWorkbook(string fileName)
        {
            // Marks the workbook as saved, then writes it in the .xlsx Open XML format without
            // changing its access mode.
            this.currentWorkbook.Saved = true;
            this.currentWorkbook.SaveAs(fileName, Excel.XlFileFormat.xlOpenXMLWorkbook, AccessMode: Excel.XlSaveAsAccessMode.xlNoChange);
        }

        /// <summary>
        /// Releases the held objects from the innermost outward, ending with the application, and
        /// nulls each field so the next run creates new ones.
        /// </summary>
        private void DisposeCOM()
        {
            if (this.currentCells != null)
            {
                Marshal.FinalReleaseComObject(this.currentCells);
                this.currentCells = null;
            }

            if (this.currentChart != null)
            {
                Marshal.FinalReleaseComObject(this.currentChart);
                this.currentChart = null;
            }

            if (this.currentWorksheet != null)
            {
                Marshal.FinalReleaseComObject(this.currentWorksheet);
                this.currentWorksheet = null;
            }

            if (this.currentWorkbook != null)
            {
                Marshal.FinalReleaseComObject(this.currentWorkbook);
                this.currentWorkbook = null;
            }

            if (this.app != null)
            {
                Marshal.FinalReleaseComObject(this.app);
                this.app = null;
            }
        }

        /// <summary>
        /// Converts a 1-based column number to letters in base 26 with no zero digit: 1 gives A, 26
        /// gives Z and 27 gives AA. For 28, the first pass gives B and leaves 1, and the second
        /// pass gives A, so the result is "AB". Zero or a negative number returns an empty string.
        /// </summary>
        private string GetExcelColumnName(int columnNumber)
        {
            // Integer division and mod to generate characters
            var dividend = columnNumber;
            var columnName = string.Empty;

            while (dividend > 0)
            {
                var modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo) + columnName;
                dividend = (dividend - modulo) / 26;
            }

            return columnName;
        }
    }
}
