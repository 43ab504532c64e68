using System;
using LORRIRIA.Reports.Alarms;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// A row of readings in the table: the reading number, its time, one value per report channel
    /// (null where a channel has no reading at that time) and the alarms met at that time.
    /// </summary>
    public class MTDataGridRow : MTGridRow
    {
        public MTDataGridRow(int rowNumber, DateTime time, DBox[] values, ReportAlarmAggregator alarmAggregator)
        {
            RowNumber = rowNumber;
            Time = time;
            // The array is held as given. Index i matches the report's child i, and the report
            // writes into it in place and then calls PropChanged.
            Values = values;
            AlarmAggregator = alarmAggregator;
        }

        public int RowNumber { get; private set; }

        public DBox[] Values { get; private set; }

        public ReportAlarmAggregator AlarmAggregator { get; private set; }

        /// <summary>Tells the grid the values changed.</summary>
        public void PropChanged()
        {
            OnPropertyChanged("Values");
        }
    }
}
