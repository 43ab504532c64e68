// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel; Excel is a host program that is not here):
// the interfaces and constants ExcelExporter calls, without behaviour. Excel itself, when installed, answers
// through COM; where it is absent, creating the application fails and the exporter reports it.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// These enums take default values counted from 0, so they do not match the numeric constants
    /// of Excel's interop enums. XlTickLabelOrientation has no members here.
    /// </summary>
    public enum XlInsertShiftDirection { xlShiftDown }
    public enum XlHAlign { xlHAlignGeneral, xlHAlignLeft, xlHAlignCenter, xlHAlignRight }
    public enum XlWindowView { xlNormalView }
    public enum XlBordersIndex { xlEdgeBottom }
    public enum XlBorderWeight { xlMedium }
    public enum XlLineStyle { xlContinuous }
    public enum XlChartType { xlXYScatterLines }
    public enum XlAxisType { xlCategory, xlValue }
    public enum XlAxisGroup { xlPrimary }
    public enum XlTickLabelOrientation { }
    public enum XlTickLabelPosition { xlTickLabelPositionLow }
    public enum XlFileFormat { xlOpenXMLWorkbook }
    public enum XlSaveAsAccessMode { xlNoChange }

    public interface Application
    {
        bool Visible { get; set; }
        bool UserControl { get; set; }
        bool DisplayAlerts { get; set; }
        bool Interactive { get; set; }
        bool ScreenUpdating { get; set; }
        Workbooks Workbooks { get; }
        Sheets Worksheets { get; }
        Window ActiveWindow { get; }
        void Quit();
    }

    public interface Workbooks : IEnumerable
    {
        Workbook Add(object Template = null);
    }

    public interface Workbook
    {
        Sheets Worksheets { get; }
        Charts Charts { get; }
        bool Saved { get; set; }
        void Close();
        /// <summary>
        /// SaveAs takes three parameters here and Close takes none, unlike the interop methods,
        /// which have further optional parameters.
        /// </summary>
        void SaveAs(object Filename, object FileFormat = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange);
    }

    public interface Sheets
    {
        int Count { get; }
        /// <summary>
        /// The indexer and Add return Worksheet here. In the interop assembly they return object,
        /// which callers cast.
        /// </summary>
        Worksheet this[object Index] { get; }
        Worksheet Add(object Before, object After, object Count, object Type);
    }

    public interface _Worksheet
    {
        string Name { get; set; }
        Range Cells { get; }
        Range Columns { get; }
        Range this[string Cell] { get; }
        void Activate();
        void Delete();
        void Move(object Before, object After);
    }

    public interface Worksheet : _Worksheet { }

    /// <summary>A cell range; Resize and Offset are indexed as [rows, columns] like the range itself.</summary>
    public interface Range
    {
        Range this[object RowIndex, object ColumnIndex] { get; }
        Range Resize { get; }
        Range Offset { get; }
        Range EntireRow { get; }
        Application Application { get; }
        object Value { get; set; }
        object Value2 { get; }
        object HorizontalAlignment { get; set; }
        object NumberFormat { get; set; }
        Font Font { get; }
        Interior Interior { get; }
        Borders Borders { get; }
        object AddComment(object Text);
        object Insert(object Shift);
        object Select();
        object Merge();
        object AutoFit();
    }

    public interface Font
    {
        object Bold { get; set; }
        object Italic { get; set; }
        object Underline { get; set; }
        object Size { get; set; }
    }

    public interface Interior { object Color { get; set; } }

    public interface Borders { Border this[XlBordersIndex Index] { get; } }

    public interface Border
    {
        object Weight { get; set; }
        object LineStyle { get; set; }
    }

    public interface Window
    {
        XlWindowView View { get; }
        bool FreezePanes { get; set; }
    }

    public interface Charts { Chart Add(object Before = null, object After = null, object Count = null); }

    public interface _Chart
    {
        object Axes(object Type, XlAxisGroup AxisGroup);
        SeriesCollection SeriesCollection(object Index = null);
    }

    public interface Chart : _Chart
    {
        string Name { get; set; }
        bool HasTitle { get; set; }
        bool SizeWithWindow { get; set; }
        bool HasLegend { get; set; }
        bool HasDataTable { get; set; }
        XlChartType ChartType { get; set; }
        ChartTitle ChartTitle { get; }
        Legend Legend { get; }
        void Refresh();
        void Activate();
    }

    public interface ChartTitle
    {
        string Text { get; set; }
        Font Font { get; }
    }

    public interface Legend { Font Font { get; } }

    public interface Axis
    {
        TickLabels TickLabels { get; }
        XlTickLabelPosition TickLabelPosition { get; set; }
        bool HasTitle { get; set; }
        AxisTitle AxisTitle { get; }
    }

    public interface TickLabels
    {
        XlTickLabelOrientation Orientation { get; set; }
        Font Font { get; }
        object NumberFormat { get; set; }
    }

    public interface AxisTitle
    {
        string Caption { get; set; }
        Font Font { get; }
    }

    public interface SeriesCollection
    {
        int Count { get; }
        Series Item(object Index);
        Series NewSeries();
    }

    public interface Series
    {
        string Name { get; set; }
        object Values { get; set; }
        object XValues { get; set; }
        object Delete();
    }
}
