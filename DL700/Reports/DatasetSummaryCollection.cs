/*
 * Keeps a live set of per-dataset summaries and exposes totals over the visible ones: how many are
 * visible, the earliest start time and the latest end time. Adding an item hooks its
 * PropertyChanged, so any change in a summary reruns the totals, and removing an item unhooks and
 * disposes it. Totals are recomputed after every collection change and raise notifications only
 * when a value actually differs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MTCommon;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports
{
    public class DatasetSummaryCollection : ObservableCollection<DatasetSummaryVM>
    {
        /// <summary>
        /// Number of items whose Visibility is Visible; only UpdateProperties sets it.
        /// </summary>
        private int _visibleCount = 0;
        public int VisibleCount
        {
            get { return _visibleCount; }
            private set
            {
                if (Object.Equals(_visibleCount, value))
                    return;

                _visibleCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs("VisibleCount"));
            }
        }

        /// <summary>
        /// DateTime.MinValue means no visible item has a start time, which includes an empty
        /// collection; EndTime follows the same convention.
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;
        public DateTime StartTime
        {
            get { return _startTime; }
            private set
            {
                if (Object.Equals(_startTime, value))
                    return;

                _startTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StartTime"));
            }
        }

        private DateTime _endTime = DateTime.MinValue;
        public DateTime EndTime
        {
            get { return _endTime; }
            private set
            {
                if (_endTime.Equals(value))
                    return;

                _endTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("EndTime"));
            }
        }

        /// <summary>
        /// StartTime and EndTime are announced as changed without their values changing, so bound
        /// formatting is redone, and then every summary gets the same refresh.
        /// </summary>
        internal void RefreshLocalization()
        {
            //Trigger RePaint
            OnPropertyChanged(new PropertyChangedEventArgs("StartTime"));
            OnPropertyChanged(new PropertyChangedEventArgs("EndTime"));

            // Loops over a copy, so the collection can change during a child's refresh without
            // breaking the loop.
            foreach (var child in this.ToArray())
            {
                child.RefreshLocalization();
            }
        }


        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.NewItems != null)
            {
                foreach (DatasetSummaryVM c in e.NewItems)
                {
                    c.PropertyChanged += SummaryChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (DatasetSummaryVM c in e.OldItems)
                {
                    // Unhooking before disposing stops a removed summary from triggering further
                    // recalculation here.
                    c.PropertyChanged -= SummaryChanged;
                    c.Dispose();
                }
            }

            UpdateProperties();
        }

        /// <summary>
        /// A change to any property of any summary recomputes all totals, whether or not that
        /// property feeds them.
        /// </summary>
        private void SummaryChanged(object sender, EventArgs e)
        {
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            var visible = this.Where(a => a.Visibility == System.Windows.Visibility.Visible);
            VisibleCount = visible.Count();
            if (visible.Any())
            {
                var hasStartTimes = visible.Where(a => a.StartTime is DateTime);
                var hasEndTimes = visible.Where(a => a.EndTime is DateTime);
                // Items whose StartTime is null or not a DateTime are skipped, and the earliest
                // remaining start is compared in UTC and returned in local time. For example,
                // visible starts of 08:30 and 09:00 give 08:30, and with no starts the result
                // falls back to DateTime.MinValue.
                StartTime = hasStartTimes.Any() ? hasStartTimes.Min(a => ((DateTime)a.StartTime).ToUniversalTime()).ToLocalTime() : DateTime.MinValue;
                EndTime = hasEndTimes.Any() ? hasEndTimes.Max(a => ((DateTime)a.EndTime).ToUniversalTime()).ToLocalTime() : DateTime.MinValue;
            }
            else
            {
                StartTime = DateTime.MinValue;
                EndTime = DateTime.MinValue;
            }
        }
    }
}
