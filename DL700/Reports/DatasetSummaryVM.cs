/*
 * Summarizes one dataset for a report: start time, end time, duration and reading count, computed
 * by statistic objects over a clipped view of the dataset limited to a date range, plus whether
 * the dataset is shown. Everything is recomputed when the clipped view reports new values, when
 * the report's children collection changes, and when Visible changes on any child view state of
 * the same dataset. Those view states are watched through property observers held in a dictionary
 * keyed by state. Dispose detaches from the clipped view and the children collection and drops the
 * observers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using VelleNix;

namespace LORRIRIA.Reports
{
    public class DatasetSummaryVM : NotifyPropertyChangedBase, IDisposable
    {
        private DatasetViewState _datasetViewState;
        private DataViewChildrenCollection _reportChildren;

        private readonly ClippedDatasetVM _clipVM;
        /// <summary>
        /// Holds one observer per watched view state; only states whose Dataset matches this
        /// summary's dataset are added.
        /// </summary>
        private readonly Dictionary<DatasetViewState, PropertyObserver<DatasetViewState>> _viewStateObservers = new Dictionary<DatasetViewState, PropertyObserver<DatasetViewState>>();
        private readonly StartTimeStatistic _startTimeStatistic = new StartTimeStatistic();
        private readonly EndTimeStatistic _endTimeStatistic = new EndTimeStatistic();
        private readonly CountStatistic _countStatistic = new CountStatistic();
        private readonly DurationStatistic _durationStatistic = new DurationStatistic();

        public DatasetSummaryVM(DataViewChildrenCollection reportChildren, DatasetViewState datasetViewState, Grid.DateRangeViewModel dateRange)
        {
            _reportChildren = reportChildren;
            _datasetViewState = datasetViewState;
            _clipVM = new ClippedDatasetVM(datasetViewState, dateRange);
            _clipVM.ValuesUpdateEvent += ValuesUpdated;
            _reportChildren.CollectionChanged += ChildrenChanged;
            // Children that already exist are observed here; later additions and removals arrive
            // through ChildrenChanged.
            foreach (DatasetViewState state in _reportChildren.OfType<DatasetViewState>().Where(d => d.Dataset == datasetViewState.Dataset))
                AddObserver(state);
            // Runs once at construction so every property has a value before any event arrives.
            Recalculate();
        }

        public void Dispose()
        {
            _reportChildren.CollectionChanged -= ChildrenChanged;
            _clipVM.ValuesUpdateEvent -= ValuesUpdated;
            _clipVM.Dispose();
            // Iterates a copy of the keys because RemoveObserver removes entries from the
            // dictionary being enumerated.
            foreach (DatasetViewState state in _viewStateObservers.Keys.ToList())
                RemoveObserver(state);
        }

        public Dataset Dataset { get { return _datasetViewState.Dataset; } }

        /// <summary>
        /// StartTime, EndTime and Duration are typed object because they hold whatever the
        /// statistics return; DatasetSummaryCollection tests StartTime and EndTime for DateTime
        /// before using them.
        /// </summary>
        private object _startTime;
        public object StartTime
        {
            get { return _startTime; }
            set
            {
                if (Object.Equals(_startTime, value))
                    return;

                _startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        private object _endTime;
        public object EndTime
        {
            get { return _endTime; }
            set
            {
                if (Object.Equals(_endTime, value))
                    return;

                _endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        private int _readings;
        public int Readings
        {
            get { return _readings; }
            set
            {
                if (Object.Equals(_readings, value))
                    return;

                _readings = value;
                OnPropertyChanged("Readings");
            }
        }

        private Visibility _visibility;
        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (Object.Equals(_visibility, value))
                    return;

                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        private object _duration;
        public object Duration
        {
            get { return _duration; }
            set
            {
                if (Object.Equals(_duration, value))
                    return;

                _duration = value;
                OnPropertyChanged("Duration");
            }
        }

        /// <summary>
        /// A null property name signals that every property changed, so bound values are re-read
        /// and reformatted.
        /// </summary>
        internal void RefreshLocalization()
        {
            OnPropertyChanged(null);
        }

        private void Recalculate()
        {
            StartTime = _startTimeStatistic.GetResult(_clipVM, false);
            EndTime = _endTimeStatistic.GetResult(_clipVM, false);
            Duration = _durationStatistic.GetResult(_clipVM, false);
            Readings = (int)_countStatistic.GetResult(_clipVM, false);

            // The value is Visible when at least one matching view state in the report has Visible
            // set. For example, two states for this dataset, one hidden and one shown, still give
            // Visible, while no matching states give Collapsed. The children are copied before
            // counting.
            Visibility = _reportChildren.ToArray().OfType<DatasetViewState>().Count(c => c.Visible && (c.Dataset == _datasetViewState.Dataset)) > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ValuesUpdated(object sender, EventArgs e)
        {
            Recalculate();
        }

        /// <summary>
        /// Guards the observer dictionary in AddObserver and RemoveObserver.
        /// </summary>
        private readonly object _observerLock = new object();
        private void ChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_datasetViewState == null)
                return;

            if (e.NewItems != null)
            {
                // Only states for this summary's dataset are tracked; other states in the report
                // are ignored.
                foreach (DatasetViewState r in e.NewItems.OfType<DatasetViewState>().Where(d => d.Dataset == _datasetViewState.Dataset))
                {
                    AddObserver(r);
                }
            }

            if (e.OldItems != null)
            {
                foreach (DatasetViewState r in e.OldItems.OfType<DatasetViewState>().Where(d => d.Dataset == _datasetViewState.Dataset))
                {
                    RemoveObserver(r);
                }
            }

            // Runs after the observers are updated, even when no matching state was added or
            // removed.
            Recalculate();
        }

        private void AddObserver(DatasetViewState state)
        {
            var propertyObserver = new PropertyObserver<DatasetViewState>(state);
            // Only a change of Visible on the state triggers a full recalculation.
            propertyObserver.RegisterHandler(n => n.Visible, _ => Recalculate());
            lock (_observerLock)
            {
                // Dictionary.Add throws if the same state is added twice, so a state must not be
                // observed twice.
                _viewStateObservers.Add(state, propertyObserver);
            }
        }

        private void RemoveObserver(DatasetViewState state)
        {
            lock (_observerLock)
            {
                // Removing a state that isn't observed does nothing.
                if (_viewStateObservers.ContainsKey(state))
                {
                    var observerToRemove = _viewStateObservers[state];
                    observerToRemove.UnregisterHandler(n => n.Visible);
                    _viewStateObservers.Remove(state);
                }
            }
        }
    }
}
