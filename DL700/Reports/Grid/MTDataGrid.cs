/*
 * Sets up a read-only grid whose rows come from the DataContext's List, with fixed columns in this
 * order: reading number, date, time, time zone, delta and alarms. Each column gets a localised
 * header and a header-resource key. Rows that are MTGridMarkerRow get a template that replaces
 * every cell with a single text block holding the marker's label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// The table of a grid report: its rows are the report's <see cref="MTGrid.List"/>; the fixed columns
    /// (reading number, date, time, time zone, time delta, alarms) come first, the report adds one column per channel.
    /// A time marker's row shows the marker's label instead of cells.
    /// </summary>
    public class MTDataGrid : CustomDataGrid
    {
        public MTDataGrid()
        {
            AutoGenerateColumns = false;
            IsReadOnly = true;
            CanUserAddRows = false;
            // Binding ItemsSource by path means the rows follow whatever List the current
            // DataContext exposes.
            SetBinding(ItemsSourceProperty, new Binding("List"));
            ColumnReading = AddColumn("RowNumber", LORRIRIA.Properties.Resources.Reading, "ColumnReading");
            // The date, time and time zone columns all bind to Time and differ only in format:
            // "yyyy-MM-dd" gives the date, "zzz" gives the UTC offset such as +01:00, and the time
            // column keeps the default formatting.
            ColumnDate = AddColumn("Time", LORRIRIA.Properties.Resources.Date, "ColumnDate");
            ((Binding)ColumnDate.Binding).StringFormat = "yyyy-MM-dd";
            ColumnTime = AddColumn("Time", LORRIRIA.Properties.Resources.Time, "ColumnTime");
            ColumnTimeZone = AddColumn("Time", LORRIRIA.Properties.Resources.TimeZone, "ColumnTimeZone");
            ((Binding)ColumnTimeZone.Binding).StringFormat = "zzz";
            // The delta column also binds to Time, with a converter turning each row's time into
            // the delta it shows; it is built by hand because it is a TimeDeltaColumn, not a text
            // column.
            deltaColumn = new TimeDeltaColumn { Header = LORRIRIA.Properties.Resources.Delta, Binding = new Binding("Time") { Converter = TimeDeltaSingleValueConverter.Instance } };
            DataGridColumnHeaderResource.SetHeaderResource(deltaColumn, "ColumnDelta");
            Columns.Add(deltaColumn);
            ColumnAlarms = AddColumn("AlarmAggregator.Alarms", AlarmRuleRes.Alarms, "ColumnAlarms");
            RowStyleSelector = new MarkerRowStyleSelector();
        }

        public DataGridTextColumn ColumnReading { get; private set; }

        public DataGridTextColumn ColumnDate { get; private set; }

        public DataGridTextColumn ColumnTime { get; private set; }

        public DataGridTextColumn ColumnTimeZone { get; private set; }

        public TimeDeltaColumn deltaColumn { get; private set; }

        public DataGridTextColumn ColumnAlarms { get; private set; }

        /// <summary>Shows a time marker's row as its label across the row, in the marker's colour.</summary>
        private class MarkerRowStyleSelector : StyleSelector
        {
            /// <summary>
            /// One style is built once and shared by every grid's marker rows.
            /// </summary>
            private static readonly Style MarkerRowStyle = CreateMarkerRowStyle();

            /// <summary>
            /// Returning null for other rows leaves them with the grid's default row style.
            /// </summary>
            public override Style SelectStyle(object item, DependencyObject container) => item is MTGridMarkerRow ? MarkerRowStyle : null;

            private static Style CreateMarkerRowStyle()
            {
                var label = new FrameworkElementFactory(typeof(TextBlock));
                label.SetBinding(TextBlock.TextProperty, new Binding("FullLabel"));
                label.SetBinding(TextBlock.ForegroundProperty, new Binding("Color") { Converter = BrushColorConverter.Instance });
                label.SetValue(TextBlock.BackgroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xCC, 0xCC, 0xCC)));
                label.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
                label.SetValue(TextBlock.PaddingProperty, new Thickness(4, 1, 4, 1));
                var style = new Style(typeof(DataGridRow));
                // The template's whole visual tree is the label, so a marker row shows no cells at
                // all, only its label on a grey background.
                style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(DataGridRow)) { VisualTree = label }));
                return style;
            }
        }

        private DataGridTextColumn AddColumn(string path, string header, string resource)
        {
            // Sorting is turned off on every fixed column, so rows stay in the order of List.
            var column = new DataGridTextColumn { Header = header, Binding = new Binding(path), CanUserSort = false };
            DataGridColumnHeaderResource.SetHeaderResource(column, resource);
            Columns.Add(column);
            return column;
        }
    }
}

namespace LORRIRIA.Reports.Grid
{
    /// <summary>A cell of the table (made by the grid's cells presenter).</summary>
    public class MTDataGridCell : DataGridCell
    {
    }
}
