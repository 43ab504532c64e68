using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// The table of a grid report: its rows are the report's <see cref="MTGrid.List"/>; the fixed columns
    /// (reading number, date, time, time zone, time delta, alarms) come first, the report adds one column per channel.
    /// </summary>
    public class MTDataGrid : CustomDataGrid
    {
        public MTDataGrid()
        {
            AutoGenerateColumns = false;
            IsReadOnly = true;
            CanUserAddRows = false;
            SetBinding(ItemsSourceProperty, new Binding("List"));
            ColumnReading = AddColumn("RowNumber", LORRIRIA.Properties.Resources.Reading, "ColumnReading");
            ColumnDate = AddColumn("Time", LORRIRIA.Properties.Resources.Date, "ColumnDate");
            ColumnTime = AddColumn("Time", LORRIRIA.Properties.Resources.Time, "ColumnTime");
            ColumnTimeZone = AddColumn("Time", LORRIRIA.Properties.Resources.TimeZone, "ColumnTimeZone");
            ((Binding)ColumnTimeZone.Binding).StringFormat = "zzz";
            deltaColumn = new TimeDeltaColumn { Header = LORRIRIA.Properties.Resources.Delta, Binding = new Binding("Time") { Converter = TimeDeltaSingleValueConverter.Instance } };
            DataGridColumnHeaderResource.SetHeaderResource(deltaColumn, "ColumnDelta");
            Columns.Add(deltaColumn);
            ColumnAlarms = AddColumn("AlarmAggregator.Alarms", AlarmRuleRes.Alarms, "ColumnAlarms");
        }

        public DataGridTextColumn ColumnReading { get; private set; }

        public DataGridTextColumn ColumnDate { get; private set; }

        public DataGridTextColumn ColumnTime { get; private set; }

        public DataGridTextColumn ColumnTimeZone { get; private set; }

        public TimeDeltaColumn deltaColumn { get; private set; }

        public DataGridTextColumn ColumnAlarms { get; private set; }

        private DataGridTextColumn AddColumn(string path, string header, string resource)
        {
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
