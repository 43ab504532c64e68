using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Policy;
using System.Windows.Input;
using VelleNix;
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using MTCommon;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// Provides a view model for the DatasetViewStates
    /// </summary>
    [Serializable]
    public class DateRangeViewModel : NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Children collection
        /// </summary>
        [NonSerialized]
        private readonly DataViewChildrenCollection _children;

        /// <summary>
        /// Property observer for any observer
        /// </summary>
        [NonSerialized]
        PropertyObserver<DataViewChildrenCollection> _observer;

        /// <summary>
        /// Zoom slice to extents command
        /// </summary>
        [NonSerialized]
        private ICommand _ZoomSliceToExtents;

        /// <summary>
        /// Datetime offset
        /// </summary>
        private TimeSpan? _dateOffset;

        /// <summary>
        /// End date offset
        /// </summary>
        TimeSpan? _endDateOffset;

        /// <summary>
        /// Visible
        /// </summary>
        private Boolean _Visible;

        /// <summary>
        /// Start date
        /// </summary>
        private DateTime _StartDate;

        /// <summary>
        /// End date
        /// </summary>
        private DateTime _EndDate;

        /// <summary>
        /// End date ticks
        /// </summary>
        private double _EndTicks;

        /// <summary>
        /// Start date ticks
        /// </summary>
        private double _StartTicks;

        /// <summary>
        /// Constructor
        /// </summary>
        public DateRangeViewModel(DataViewChildrenCollection children)
        {
            // Only this constructor stores the collection. The field is not serialized and the
            // deserializing constructor ignores its argument.
            this._children = children;

            // Any change to one of the three collection properties re-reads all three through
            // UpdateTimes.
            _observer = new PropertyObserver<DataViewChildrenCollection>(children)
                        .RegisterHandler(n => n.StartTime, nullObj => UpdateTimes())
                        .RegisterHandler(n => n.EndTime, nullObj => UpdateTimes())
                        .RegisterHandler(n => n.TimeVisibility, nullObj => UpdateTimes());

            // The command can run only while the time axis is visible.
            ZoomSliceToExtents = new RelayCommand(ZoomToExtents, val => Visible);

            // Starts in step with the collection's current range.
            UpdateTimes();
        }

        /// <summary>
        /// Constructor for deserializer
        /// </summary>
        /// <param name="children">Children collection (not stored)</param>
        /// <param name="start">Start</param>
        /// <param name="end">End</param>
        /// <param name="isVisible">isVisible</param>
        public DateRangeViewModel(DataViewChildrenCollection children, DateTime start, DateTime end, bool isVisible)
        {
            _StartDate = start;
            _EndDate = end;
            _Visible = isVisible;
        }


        /// <summary>
        /// On deserialized
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The offset is null for data written without one, and then the stored date and ticks
            // are kept as read. Ticks are recomputed so they stay the UTC form of the adjusted
            // date.
            if (_dateOffset != null)
            {
                _StartDate = _StartDate.ToActualLocalTime(_dateOffset.Value);
                _StartTicks = _StartDate.ToUniversalTime().Ticks;
            }

            if (_endDateOffset != null)
            {
                _EndDate = _EndDate.ToActualLocalTime(_endDateOffset.Value);
                _EndTicks = _EndDate.ToUniversalTime().Ticks;
            }
        }

        /// <summary>
        /// On serializing
        /// </summary>
        /// <param name="context">Context</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Start and end keep separate offsets because they can fall on different sides of a
            // daylight-saving change.
            _dateOffset = new DateTimeOffset(_StartDate).Offset;
            _endDateOffset = new DateTimeOffset(_EndDate).Offset;
        }

        /// <summary>
        /// Zoom to  extents method for childrens
        /// </summary>
        private void ZoomToExtents(object nullObj)
        {
            // Empty time lists are excluded so First and Last cannot throw. First and Last are
            // taken as each child's earliest and latest times.
            var frontchildren = (_children?.Where(a => a.Time.Count > 0 && a.Visible));

            // Nothing changes when there is no collection or no visible child with samples.
            if (frontchildren != null && frontchildren.Any())
                {
                var minDate = frontchildren.Min(a => a.Time.First().ToUniversalTime());
                var maxDate = frontchildren.Max(a => a.Time.Last().ToUniversalTime());
                Zoom(minDate, maxDate, frontchildren);
                } 
        }


        /// <summary>
        /// Zoom smethod
        /// </summary>
        /// <param name="startTimeUtc">Start date</param>
        /// <param name="endTimeUtc">End DAte</param>
        /// <param name="children">List of childrens</param>
        public void Zoom(DateTime startTimeUtc, DateTime endTimeUtc, IEnumerable<ViewStateBase> children)
        {
            var lstDataset = new List<Dataset>();
            lstDataset.AddRange(children.OfType<DatasetViewState>().Select(a => a.Dataset));
            // Math channels can share datasets, so their datasets are de-duplicated.
            lstDataset.AddRange(children.OfType<ViewStateMathChannel>().SelectMany(a => a.Datasets).Distinct());

            //If we have DS's then round to smallest DS sample time
            if (lstDataset.ListAny())
            {
                //Get our smallest sample time...
                var timespan = (long) (lstDataset.Distinct().Min(a => (double) a.Device.ReadingRate.Seconds)*10*1000*1000);

                //Now round to our time
                if (_children.RoundDate(startTimeUtc) > startTimeUtc)
                    startTimeUtc = startTimeUtc.AddTicks(-timespan);

                // If rounding would move the end earlier, the end is pushed one smallest sample
                // period later, and the start is widened the same way. A 5 second rate gives
                // 5*10*1000*1000 = 50,000,000 ticks. A zero rate leaves the range unwidened.
                if (_children.RoundDate(endTimeUtc) < endTimeUtc)
                    endTimeUtc = endTimeUtc.AddTicks(timespan);
            }

            // StartDate and EndDate hold local times. Their setters derive the UTC ticks.
            var localStartTime = startTimeUtc.ToLocalTime();
            var localEndTime = endTimeUtc.ToLocalTime();

            // Each setter writes to the collection, whose handlers call UpdateTimes and read both
            // times back. The second pair reapplies the requested values if the first pass changed
            // them.
            StartDate = localStartTime;
            EndDate = localEndTime;
            StartDate = localStartTime;
            EndDate = localEndTime;
        }

        /// <summary>
        /// Updates this start and end times to the chart's start and end times.
        /// </summary>
        public void UpdateTimes()
        {
            // The setters write back to the collection. Their equality guards stop this from
            // looping.
            StartDate = _children.StartTime;
            EndDate = _children.EndTime;
            Visible = _children.TimeVisibility;
        }

        /// <summary>
        /// Zoom to extents command
        /// </summary>
        public ICommand ZoomSliceToExtents
        {
            get { return _ZoomSliceToExtents; }
            private set { _ZoomSliceToExtents = value; }
        }

        /// <summary>
        /// Checks if time axis is visible.
        /// </summary>
        public Boolean Visible
        {
            get { return _Visible; }
            set
            {
                // Skipping equal values avoids writing back to the collection and re-entering
                // UpdateTimes.
                if (value == _Visible)
                    return;

                _Visible = value;

                //Update XAxis visibility
                _children.TimeVisibility = _Visible;

                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Start date of the range.
        /// </summary>
        public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                if (value == _StartDate)
                    return;

                _StartDate = value;
                // A date of unspecified kind is treated as local here.
                _StartTicks = _StartDate.ToUniversalTime().Ticks;
                _children.StartTime = _StartDate;
                OnPropertyChanged("StartDate");
                // _StartTicks is set directly, so its change is raised here.
                OnPropertyChanged("StartTicks");
            }
        }

        /// <summary>
        /// End date of the range.
        /// </summary>
        public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                if (value == _EndDate)
                    return;

                _EndDate = value;
                _EndTicks = _EndDate.ToUniversalTime().Ticks;
                _children.EndTime = _EndDate;
                OnPropertyChanged("EndDate");
                OnPropertyChanged("EndTicks");
            }
        }

        /// <summary>
        /// Bound to the end day. 
        /// </summary>
        public double EndTicks
        {
            get { return _EndTicks; }
            set
            {
                if (value == _EndTicks)
                    return;
                _EndTicks = value;

                //UTC
                DateTime date = new DateTime((long)_EndTicks);
                // new DateTime(long) has unspecified kind, which ToLocalTime treats as UTC. This
                // makes the value UTC ticks.
                EndDate = date.ToLocalTime();

                // This covers the case where EndDate did not change and so raised nothing.
                OnPropertyChanged("EndTicks");
            }
        }

        /// <summary>
        /// Bound to the start day.
        /// </summary>
        public double StartTicks
        {
            get { return _StartTicks; }
            set
            {
                if (value == _StartTicks)
                    return;

                _StartTicks = value;
                //UTC
                DateTime date = new DateTime((long) _StartTicks);
                // StartTicks values are treated as UTC ticks, the same as EndTicks.
                StartDate = date.ToLocalTime();

                OnPropertyChanged("StartTicks");
            }
        }

        /// <summary>
        /// Unregister the property aribters
        /// </summary>
        public void Dispose()
        {
            // The observer is null after a first Dispose or after deserialization, so calling
            // Dispose again does nothing.
            if (_observer != null)
            {
                _observer.UnregisterHandler(n => n.StartTime);
                _observer.UnregisterHandler(n => n.EndTime);
                _observer.UnregisterHandler(n => n.TimeVisibility);
                _observer = null;
            }
        }
    }

}
