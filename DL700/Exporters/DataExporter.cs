using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// Flags, so styles combine, for example Bold | Italic; Normal is the absence of all three.
    /// </summary>
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
    }

    /// <summary>
    /// General leaves alignment to the spreadsheet's default for the cell's type.
    /// </summary>
    public enum CellHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// Writes a report's readings into a spreadsheet: description rows (title, units), the data headers on row 7 and one
    /// row per reading time from row 8 (reading number, date and time, one column per visible channel; a visible time marker
    /// gets a merged row of its label before the first reading at or after its time), split over
    /// worksheets of at most <see cref="MaxRowsPerWorksheet"/> rows. The spreadsheet program is the subclass's.
    /// </summary>
    public abstract class DataExporter
    {
        /// <summary>
        /// Data headers sit on row 7. The rows above it are description rows: the title is in row 1
        /// and the channel units are in row 3.
        /// </summary>
        protected const int HeaderRow = 7;
        /// <summary>
        /// Reading number and date-time come first; channel c goes in column PredefinedColumns + 1
        /// + c, so channel 0 is in column 3 (C).
        /// </summary>
        protected const int PredefinedColumns = 2;

        protected DataExporter(MTReport report)
        {
            Report = report;
            // 1,048,576 is the spreadsheet row limit. Taking away the 7 rows above the data leaves
            // 1,048,569 readings per sheet.
            MaxRowsPerWorksheet = 1048576 - HeaderRow;
        }

        public MTReport Report { get; private set; }

        public int MaxRowsPerWorksheet { get; set; }

        public bool GenerateChart { get; set; }

        /// <summary>Only the readings in the report's selected date range.</summary>
        public bool CropToSelected { get; set; }

        public abstract void Export();

        public abstract void Save(string filePath);

        protected void ExportInternal()
        {
            var channels = Report.Children.Where(a => a.Visible).ToList();
            // Each channel maps a time to the index of its first reading at that time; later
            // readings with the same time are ignored.
            var indexes = channels.Select(a =>
            {
                var index = new Dictionary<DateTime, int>();
                for (int i = 0; i < a.Time.Count; i++)
                    if (!index.ContainsKey(a.Time[i]))
                        index[a.Time[i]] = i;
                return index;
            }).ToList();
            // Rows are the union of every visible channel's times, each listed once in ascending
            // order.
            var times = indexes.SelectMany(a => a.Keys).Distinct().OrderBy(a => a).ToList();
            var markers = Report.TimeMarkerCollections.SelectMany(a => a.Markers).Where(a => a.IsVisible).OrderBy(a => a.Time).ToList();
            if (CropToSelected)
            {
                times = times.Where(a => a >= Report.Children.StartTime && a <= Report.Children.EndTime).ToList();
                markers = markers.Where(a => a.Time >= Report.Children.StartTime && a.Time <= Report.Children.EndTime).ToList();
            }
            // A zero or negative setting is treated as one row per sheet. Sheet count is a ceiling
            // division: 2,000,000 times at 1,048,569 per sheet gives 2 sheets, and no times still
            // gives 1.
            var rowsPerSheet = Math.Max(1, MaxRowsPerWorksheet);
            int sheetCount = Math.Max(1, (times.Count + rowsPerSheet - 1) / rowsPerSheet);
            // Drops characters that sheet names may not contain and caps the title at 25
            // characters, leaving room for the " n" sheet suffix.
            string title = new string(Report.Title.Where(c => "[]:*?/\\".IndexOf(c) < 0).Take(25).ToArray());

            // An empty suffix, used for a single sheet, names the sheet after the title alone.
            CreateWorkbook(sheetCount, a => a.Length == 0 ? title : title + " " + a);
            for (int sheet = 1; sheet <= sheetCount; sheet++)
            {
                SelectWorksheet(sheet);
                PopulateCell(1, 1, Report.Title);
                SelectCellRange(Tuple.Create(1, 1), Tuple.Create(1, 1));
                SetFontStyleSelectedCells(FontStyles.Bold);
                PopulateCell(HeaderRow, 1, Properties.Resources.Reading);
                PopulateCell(HeaderRow, 2, Properties.Resources.DateAndTime);
                for (int c = 0; c < channels.Count; c++)
                {
                    PopulateCell(3, PredefinedColumns + 1 + c, channels[c].Unit.Label);
                    PopulateCell(HeaderRow, PredefinedColumns + 1 + c, channels[c].ChannelHeaderText);
                }
                // The size is (rows, columns): one row spanning every header column.
                SelectCellRange(Tuple.Create(HeaderRow, 1), Tuple.Create(1, PredefinedColumns + channels.Count));
                FormatSelectedCellsAsDataHeaders();

                var sheetTimes = times.Skip((sheet - 1) * rowsPerSheet).Take(rowsPerSheet).ToList();
                int row = HeaderRow;
                for (int r = 0; r < sheetTimes.Count; r++)
                {
                    // Markers are consumed in time order, comparing in UTC. Each marker at or
                    // before this reading's time gets a merged row first. The list is shared by
                    // all sheets, so each marker is written once, and markers later than the last
                    // time are never written.
                    for (; markers.Count > 0 && markers[0].Time.ToUniversalTime() <= sheetTimes[r].ToUniversalTime(); markers.RemoveAt(0))
                    {
                        SelectCellRange(Tuple.Create(++row, 1), Tuple.Create(1, PredefinedColumns + channels.Count));
                        MergeSelectedCells();
                        FormatSelectedCellsAsMarkerRow();
                        PopulateCell(row, 1, markers[0].Label);
                    }
                    row++;
                    // Reading numbers continue across sheets; the first row of sheet 2 is
                    // rowsPerSheet + 1.
                    PopulateCell(row, 1, (sheet - 1) * rowsPerSheet + r + 1);
                    PopulateCell(row, 2, sheetTimes[r]);
                    for (int c = 0; c < channels.Count; c++)
                    {
                        int index;
                        // The cell stays empty when the channel has no reading at this time or
                        // when its value is null.
                        if (!indexes[c].TryGetValue(sheetTimes[r], out index) || channels[c].Values[index] == null)
                            continue;
                        PopulateCell(row, PredefinedColumns + 1 + c, channels[c].Values[index].Value);
                        if (channels[c].Annotations.ContainsKey(index))
                            AnnotateCell(row, PredefinedColumns + 1 + c, channels[c].Annotations[index].AnnotationText);
                    }
                }
                if (sheetTimes.Count > 0)
                {
                    // Formats column B from the first data row through the last row written,
                    // marker rows included. "tt" becomes AM/PM, the spreadsheet's designator.
                    SelectCellRange(Tuple.Create(HeaderRow + 1, 2), Tuple.Create(row - HeaderRow, 1));
                    FormatSelectedCells(Helpers.GetDateTimeFormat().Replace("tt", "AM/PM"));
                    SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment.Left);
                }
                FreezeDescriptionRows();
                AutofitAllColumns();
                // Charts are made only for grid reports with readings on this sheet; ExportChart
                // depends on the MTGrid cast this check allows.
                if (GenerateChart && sheetTimes.Count > 0 && Report.Type == ReportType.Grid)
                    ExportChart(title + " " + sheet, channels.Count, sheetTimes.Count);
            }
            // Leaves the first sheet active once every sheet is filled.
            SelectWorksheet(1);
        }

        private void ExportChart(string name, int channelCount, int rowCount)
        {
            CreateChart(name);
            AssignSelectedCellsToStandardChartSource((MTGrid)Report, channelCount, rowCount, PredefinedColumns);
            SelectChart();
        }

        protected abstract void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector);
        protected abstract void SelectWorksheet(int index);
        protected abstract void PopulateCell(int row, int column, object value);
        protected abstract void AnnotateCell(int row, int column, string value);
        protected abstract void SelectCellRange(Tuple<int, int> startCell, Tuple<int, int> size);
        protected abstract void InsertRow(int index);
        protected abstract void SelectRow(int rowIndex);
        protected abstract void MergeSelectedCells();
        protected abstract void FormatSelectedCellsAsMarkerRow();
        protected abstract void FreezeDescriptionRows();
        protected abstract void SetFontStyleSelectedCells(FontStyles style);
        protected abstract void FormatSelectedCells(string numberFormat);
        protected abstract void FormatSelectedCellsAsDataHeaders();
        protected abstract void SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment alignment);
        protected abstract void AutofitAllColumns();
        protected abstract void PopulateSelectedCells(object value);
        protected abstract void ShiftSelection(int verticalOffset, int horizontalOffset);
        protected abstract void CreateChart(string name);
        protected abstract void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount, int rowCount, int predefinedColumns);
        protected abstract void SelectChart();
    }
}
