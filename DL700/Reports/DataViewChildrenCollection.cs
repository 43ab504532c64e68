using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VelleNix;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Grid.Models;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// The views (channels and math channels) of a report, with the report's time range and selection.
    /// </summary>
    [Serializable]
    public class DataViewChildrenCollection : ObservableCollection<ViewStateBase>, IHaveDatabaseKey
    {
        private DateTime _startTime;
        private DateTime _endTime;
        private bool _timeVisibility;
        [NonSerialized]
        private DateRangeViewModel _dateRangeVM;
        [NonSerialized]
        private ReportUnitViewModel _unitView;
        private string _dateFormat;
        private ViewStateHeaderMode _headerMode;

        /// <summary>The key of the report's views in the database.</summary>
        public long DatabaseKey { get; set; }

        public void AddMany(IEnumerable<ViewStateBase> items)
        {
            // Taking a snapshot first lets the argument be a query over this same collection
            // without failing during enumeration. Each Add raises its own CollectionChanged.
            foreach (var item in items.ToList())
                Add(item);
        }

        public void RemoveMany(IEnumerable<ViewStateBase> items)
        {
            // Snapshot for the same reason as in AddMany. Items not in the collection are skipped
            // by Remove.
            foreach (var item in items.ToList())
                Remove(item);
        }

        /// <summary>The distinct datasets of the channel views.</summary>
        public IEnumerable<Dataset> Datasets => this.OfType<DatasetViewState>().Select(a => a.Dataset).Distinct();

        public ViewStateBase[] SelectedItems => this.Where(a => a.IsSelected).ToArray();

        public ViewStateBase SelectedItem => this.FirstOrDefault(a => a.IsSelected);

        /// <summary>
        /// Created on first use. The field is not serialized, so after deserialization it is
        /// rebuilt on the next access.
        /// </summary>
        public DateRangeViewModel DateRangeVM => _dateRangeVM ?? (_dateRangeVM = new DateRangeViewModel(this));

        public ReportUnitViewModel UnitView => _unitView ?? (_unitView = new ReportUnitViewModel(this));

        /// <summary>Start of the report's time range (local time).</summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            set { if (_startTime != value) { _startTime = value; Notify("StartTime"); } }
        }

        /// <summary>End of the report's time range (local time).</summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { if (_endTime != value) { _endTime = value; Notify("EndTime"); } }
        }

        /// <summary>Whether the time range is shown.</summary>
        public bool TimeVisibility
        {
            get { return _timeVisibility; }
            set { if (_timeVisibility != value) { _timeVisibility = value; Notify("TimeVisibility"); } }
        }

        /// <summary>Header mode of every view.</summary>
        public ViewStateHeaderMode HeaderMode
        {
            get { return _headerMode; }
            set
            {
                // There is no equality check, so every assignment pushes the mode to all views and
                // raises a notification.
                _headerMode = value;
                foreach (var view in this)
                    view.HeaderMode = value;
                Notify("HeaderMode");
            }
        }

        /// <summary>The time format matching the fastest reading rate.</summary>
        public string DateFormat => _dateFormat ?? (_dateFormat = MTReport.GetTimeBaseString(Datasets.Select(a => a.ReadingRate.Seconds).DefaultIfEmpty(1).Min()));

        public void UpdateDateTimeFormat()
        {
            _dateFormat = null;
            Notify("DateFormat");
        }

        /// <summary>Rounds a time to the nearest multiple of the fastest reading rate.</summary>
        public DateTime RoundDate(DateTime time)
        {
            // With a fastest rate of 10 s, ticks is 100,000,000, so 12:00:04.9 rounds to 12:00:00
            // and 12:00:05 rounds to 12:00:10. With no datasets, or a rate of 0, the time is
            // returned unchanged. The Kind is kept.
            var ticks = (long)(Datasets.Select(a => a.ReadingRate.Seconds).DefaultIfEmpty(0).Min() * TimeSpan.TicksPerSecond);
            if (ticks <= 0)
                return time;
            return new DateTime((time.Ticks + ticks / 2) / ticks * ticks, time.Kind);
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The cache is cleared before the base raises the event, so handlers that read
            // DateFormat see the new set of datasets.
            _dateFormat = null;
            base.OnCollectionChanged(e);
        }

        private void Notify(string name)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(name));
        }
    }
}
