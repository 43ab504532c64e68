using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports
{
    /// <summary>One cooling flag found on a channel: its name, the temperature and time it was reached, the time since the previous flag and the cooling rate (degrees per hour).</summary>
    public class CoolingFlagSummaryRow
    {
        public string Flag { get; set; }
        public string Temperature { get; set; }
        public DateTime Time { get; set; }
        public TimeSpan Elapsed { get; set; }
        public double Rate { get; set; }

        /// <summary>The rows of the flags found on a channel, in time order.</summary>
        public static IList<CoolingFlagSummaryRow> FromViewState(DatasetViewState state)
        {
            var rows = new List<CoolingFlagSummaryRow>();
            int previous = -1;
            // Keys are reading indices, so this orders the flags by reading.
            foreach (var pair in state.CoolingFlags.OrderBy(a => a.Key))
            {
                int i = pair.Key;
                // The first flag has no previous one, so its elapsed time and rate are both 0.
                var elapsed = previous < 0 ? TimeSpan.Zero : state.Time[i] - state.Time[previous];
                rows.Add(new CoolingFlagSummaryRow
                {
                    Flag = pair.Value.AnnotationText.Split(':')[0],
                    Temperature = state.Values[i].Value + " " + state.Unit.Label,
                    Time = state.Time[i],
                    Elapsed = elapsed,
                    Rate = elapsed > TimeSpan.Zero ? (state.Values[previous].Value - state.Values[i].Value) / elapsed.TotalHours : 0
                });
                previous = i;
            }
            return rows;
        }
    }

    /// <summary>Table of the cooling flags found on a channel (report properties).</summary>
    public partial class CoolingFlagsSummaryDisplay : UserControl
    {
        public CoolingFlagsSummaryDisplay()
        {
            InitializeComponent();
            // Rows are built only when the DataContext changes; flags added later do not show
            // until then.
            DataContextChanged += (s, e) => grid.ItemsSource = DataContext is DatasetViewState state ? CoolingFlagSummaryRow.FromViewState(state) : null;
        }
    }
}
