/*
 * Keeps a start/end index window over a view state's value series so that it follows a date range.
 * When the range's StartDate, EndDate or Visible changes, or the view state raises
 * ViewPointsChanged, BuildValues recomputes the window from the view state's Time list and writes
 * it into the FakeList wrapper through StartIndex and EndIndex. Each rebuild ends by raising
 * ValuesUpdateEvent so listeners can reread Values. Dispose detaches the observer handlers and the
 * view-state event and then clears the references.
 */
namespace LORRIRIA.Reports.Statistics
{
    using MTCommon;
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Reports.DSViewStates;
    using LORRIRIA.Reports.Grid;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ClippedDatasetVM : NotifyPropertyChangedBase, IDisposable
    {
        private PropertyObserver<DateRangeViewModel> _DateRangeObserver;

        private FakeList<DBox> _Values;

        private int _EndIndex;

        private int _StartIndex;

        public ClippedDatasetVM(ViewStateBase view, DateRangeViewModel rangeModel)
        {
            this.DateRange = rangeModel;
            this.ViewState = view;
            // Values wraps view.Values once, and later windows are applied by writing its Start
            // and End rather than by replacing the list.
            this.Values = new FakeList<DBox>(view.Values);
            this._DateRangeObserver = new PropertyObserver<DateRangeViewModel>(rangeModel);
            this._DateRangeObserver.RegisterHandler(obj => obj.StartDate, (DateRangeViewModel nullObj) => this.BuildValues());
            this._DateRangeObserver.RegisterHandler(obj => obj.EndDate, (DateRangeViewModel nullObj) => this.BuildValues());
            this._DateRangeObserver.RegisterHandler(obj => obj.Visible, (DateRangeViewModel nullObj) => this.BuildValues());
            this.ViewState.ViewPointsChanged += new System.EventHandler<LORRIRIA.Reports.DSViewStates.ViewPointsChangedEventArgs>(this.ViewState_ViewPointsChanged);
            // The initial build makes the window match the current range before any change
            // notification arrives.
            this.BuildValues();
        }

        public ViewStateBase ViewState { get; private set; }

        public DateRangeViewModel DateRange { get; private set; }

        public event System.EventHandler ValuesUpdateEvent;

        public FakeList<DBox> Values
        {
            get
            {
                return this._Values;
            }

            set
            {
                if (value == this._Values)
                {
                    return;
                }

                this._Values = value;
                this.OnPropertyChanged("Values");
            }
        }

        public int EndIndex
        {
            get
            {
                return this._EndIndex;
            }

            set
            {
                // Values.End is written before the equality check, so the wrapper receives the
                // bound even when the index is unchanged.
                this.Values.End = value;
                if (value == this._EndIndex)
                {
                    return;
                }

                this._EndIndex = value;
                this.OnPropertyChanged("EndIndex");
            }
        }

        public int StartIndex
        {
            get
            {
                return this._StartIndex;
            }

            set
            {
                // As with EndIndex, Values.Start is pushed on every set, not only on a change.
                this.Values.Start = value;
                if (value == this._StartIndex)
                {
                    return;
                }

                this._StartIndex = value;
                this.OnPropertyChanged("StartIndex");
            }
        }

        private void ViewState_ViewPointsChanged(object sender, LORRIRIA.Reports.DSViewStates.ViewPointsChangedEventArgs e)
        {
            this.BuildValues();
        }

        private void OnValuesUpdated()
        {
            System.EventHandler a = this.ValuesUpdateEvent;
            if (a != null)
            {
                a(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Returns the index of the first time at or after gtDate, comparing in UTC. gtDate must
        /// not be later than the last time, or the loop runs past the list, and BuildValues checks
        /// this before calling.
        /// </summary>
        public int SearchForTimeIndexGreaterThan(System.DateTime gtDate, System.Collections.Generic.IList<System.DateTime> times)
        {
            int i = 0;
            var t = gtDate.ToUniversalTime();
            while (t > times[i].ToUniversalTime())
            {
                i = i + 1;
            }

            return i;
        }

        /// <summary>
        /// Scans backward and returns the index of the last time at or before ltDate. ltDate must
        /// be later than the first time, which BuildValues ensures with its endDate &lt;= first
        /// check.
        /// </summary>
        public int SearchForTimeIndexLessThan(System.DateTime ltDate, System.Collections.Generic.IList<System.DateTime> times)
        {
            int i = times.Count - 1;
            var t = ltDate.ToUniversalTime();
            while (t < times[i].ToUniversalTime())
            {
                i = i - 1;
            }

            return i;
        }

        public void BuildValues()
        {
            if (this.DateRange.Visible)
            {
                System.DateTime startDate = this.DateRange.StartDate.ToUniversalTime();
                System.DateTime endDate = this.DateRange.EndDate.ToUniversalTime();
                // Empty data, a range that starts after the last sample, or a range that ends at
                // or before the first sample all give the empty window 0..0. These checks also
                // keep both searches inside the list.
                if (this.ViewState.Values.Count == 0
                    || startDate > this.ViewState.Time.Last().ToUniversalTime()
                    || endDate <= this.ViewState.Time.First().ToUniversalTime())
                {
                    this.StartIndex = 0;
                    this.EndIndex = 0;
                }
                else
                {
                    // With times 10:00, 10:05, 10:10 and 10:15 and a range of 10:03 to 10:12,
                    // start is 1 and the backward search gives 2, so end is 3 (exclusive). For
                    // 10:06 to 10:08, start is 2 and the search gives 1, so Max raises end to 2
                    // and the window is empty instead of inverted.
                    int start = this.SearchForTimeIndexGreaterThan(startDate, this.ViewState.Time);
                    int end = System.Math.Max(start, this.SearchForTimeIndexLessThan(endDate, this.ViewState.Time) + 1);
                    this.StartIndex = start;
                    this.EndIndex = end;
                }

                this.OnValuesUpdated();
            }
            else
            {
                // A hidden range shows the whole series.
                this.StartIndex = 0;
                this.EndIndex = this.ViewState.Values.Count;
                this.OnValuesUpdated();
            }
        }

        public void Dispose()
        {
            ViewStateBase viewState = this.ViewState;
            if (viewState != null)
            {
                // Removing through a new delegate works because delegates compare equal by target
                // and method.
                viewState.ViewPointsChanged -= new System.EventHandler<LORRIRIA.Reports.DSViewStates.ViewPointsChangedEventArgs>(this.ViewState_ViewPointsChanged);
            }

            this.ViewState = null;
            PropertyObserver<DateRangeViewModel> observer = this._DateRangeObserver;
            if (observer != null)
            {
                observer.UnregisterHandler(obj => obj.StartDate);
                observer.UnregisterHandler(obj => obj.EndDate);
                observer.UnregisterHandler(obj => obj.Visible);
            }

            this._DateRangeObserver = null;
            this.Values = null;
            this.DateRange = null;
        }
    }
}
