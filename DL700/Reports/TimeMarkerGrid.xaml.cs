using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AP = ActiproSoftware.Windows.Controls.DataGrid;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for TimeMarkerGrid.xaml
    /// </summary>
    public partial class TimeMarkerGrid : UserControl
    {
        public TimeMarkerGrid()
        {
            InitializeComponent();
        }

        #region Event Handlers
        /// <summary>
        /// Called when [data context changed].
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The grid is shown only for a collection with at least one marker; otherwise it is
            // collapsed.
            TimeMarkerCollection item = this.DataContext as TimeMarkerCollection;

            if (item != null && item.Markers.Count > 0)
            {
                this.Visibility = Visibility.Visible;

                //get the report from the parent
                ItemsControl parent = Helpers.FindParent<ItemsControl>(this);

                // The date format comes from the report in the ancestor ItemsControl's
                // DataContext. Without it the grid stays visible but its items are not refreshed.
                if (parent == null)
                    return;

                MTReport report = parent.DataContext as MTReport;

                if (report == null)
                    return;

                List<TimeMarkerSummary> list = new List<TimeMarkerSummary>();

                string label;
                DateTime time;
                var timeFormat = report.Children.DateFormat;
                TimeSpan elapsed;
                TimeMarker lastMarker = null;

                // Sorting in UTC keeps local clock shifts from reordering markers. Elapsed is the
                // gap to the previous marker and zero for the first. For example, 10:00, 10:15 and
                // 11:00 give 0, 15 min and 45 min.
                foreach (TimeMarker marker in item.Markers.OrderBy(a => a.Time.ToUniversalTime()))
                {
                    label = marker.Label;
                    time = marker.Time.ToUniversalTime();

                    if (lastMarker != null)
                        elapsed = time - lastMarker.Time.ToUniversalTime();
                    else
                        elapsed = TimeSpan.Zero;

                    // Converted back to local time for display only; the elapsed gap is already
                    // fixed in UTC.
                    list.Add(new TimeMarkerSummary(label, time.ToLocalTime(), timeFormat, elapsed));

                    lastMarker = marker;
                }

                grid.ItemsSource = list;
            }
            else
                this.Visibility = Visibility.Collapsed;
        }
        #endregion
    }

    /// <summary>
    /// Defines a time marker to display the grid,
    /// we only display what we are interested in (not the entire time marker).
    /// </summary>
    public sealed class TimeMarkerSummary
    {
        #region Fields (4) 

        private string _label;
        private DateTime _time;
        private string _timeFormat;
        private TimeSpan _elapsed;

        #endregion Fields 

        /// <summary>
        /// Initializes a new instance of the <see cref="LORRIRIA.Reports.TimeMarkerSummary" /> class.
        /// </summary>
        public TimeMarkerSummary(string label, DateTime time, string timeFormat, TimeSpan elapsed)
        {
            _label = label;
            _time = time;
            _timeFormat = timeFormat;
            _elapsed = elapsed;
        }

        #region Properties (4)

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get { return _label; }
        }

        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <value>The time.</value>
        public string Time
        {
            // Formatted on every read with the report's date format captured at construction.
            get { return _time.ToString(_timeFormat); }
        }

        /// <summary>
        /// Gets the time format.
        /// </summary>
        /// <value>The time format.</value>
        public string TimeFormat
        {
            get { return _timeFormat; }
        }

        /// <summary>
        /// Gets the elapsed.
        /// </summary>
        /// <value>The elapsed.</value>
        public TimeSpan Elapsed
        {
            get { return _elapsed; }
        }

        #endregion Properties
    }
}
