/*
 * Shows a report's child view states as a WPF data grid, with one value column per child view next
 * to fixed number, date, time, time zone, delta and alarm columns. Populate builds the rows by
 * merging the children's time series and places time-marker rows by time, while InsertPoint and
 * the marker handlers patch that list in place as points or markers change. UpdateVisibility
 * applies the date-range filter to the rows, and UpdateTimeDelta feeds the visible time span to
 * the sync object shared with the delta column. Every value column binds by position, so
 * DisplayIndices, Children and each row's Values must stay in the same order. The layout of the
 * fixed and per-view columns is saved and restored through ISerializable, gated by
 * DeserializationVersion.
 */
using VelleNix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObdaLio;
using MTCommon.Extensions;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Helper_Classes;
using System.Windows.Controls;
using System.Windows.Data;
using System.Runtime.Serialization;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Properties;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Collections;
using System.Windows.Input;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// class, derived from MTReport, 
    /// retains  the source and destination mtDatasets
    /// manages the creation of column for data
    /// </summary>
    [Serializable]
    public class MTGrid : MTReport, ISerializable
    {
        #region Members

        /// <summary>
        /// Shared with the grid's delta column through CreateDataGrid; UpdateTimeDelta writes its
        /// start, end, epoch and minimum step, so both sides see the same values.
        /// </summary>
        private TimeDeltaSyncObject _timeDeltaSync = new TimeDeltaSyncObject();

        /// <summary>
        /// Position in List of the first row left visible by the last UpdateVisibility run, or -1
        /// when no row is visible; OnViewPropertyChanged subtracts it to turn a List index into a
        /// grid selection index while the date filter is on.
        /// </summary>
        private int firstVisibleRow = -1;

        /// <summary>
        /// Holds data rows and marker rows together, kept in ascending time order by the populate,
        /// insert and marker methods.
        /// </summary>
        private ObservableCollection<MTGridRow> _List;
        /// <summary>
        /// Per-view value columns only, in the same order as Children: after UpdateColumns the
        /// column at position i is tagged with Children[i] and bound to Values[i]. The fixed
        /// columns are not in this list.
        /// </summary>
        private List<TaggableDataGridTextColumn> DisplayIndices = new List<TaggableDataGridTextColumn>();
        /// <summary>
        /// Set when a selection arrives while the grid is hidden; Grid_IsVisibleChanged does the
        /// scroll later and clears it.
        /// </summary>
        private bool _isScrollPending = false;

        /// <summary>
        /// Holds the observer built by InitializeTimesliceObserver, whose handlers re-run the
        /// visibility and delta updates on date-range changes.
        /// </summary>
        private PropertyObserver<DateRangeViewModel> _DateRangeObserver;

        private MTDataGrid dyp;

        #endregion

        #region Properties

        /// <summary>
        /// Data Collection
        /// </summary>
        public ObservableCollection<MTGridRow> List
        {
            get { return _List; }
            set
            {
                // Populate replaces the whole collection, so the change notification fires only
                // when a different instance is assigned.
                if (value != _List)
                {
                    _List = value;
                    OnPropertyChanged("List");
                }
            }
        }

        /// <summary>
        /// The report's displayed content is the data grid control itself.
        /// </summary>
        public override object Content { get { return Grid; } }

        /// <summary>
        /// gets the grid view
        /// </summary>
        public MTDataGrid Grid
        {
            get { return dyp; }
            private set { dyp = value; }
        }

        /// <summary>
        /// gets this table grid type
        /// </summary>
        public override ReportType Type { get { return ReportType.Grid; } }

        /// <summary>
        /// Each ColVisible setter raises its change notification and calls UpdateLastUser only when
        /// the value really changes. The number column starts hidden, the date, time, time zone and
        /// delta columns start shown, and the alarm column takes its default from application
        /// settings.
        /// </summary>
        private bool _ColVisibleNumber;
        public bool ColVisibleNumber
        {
            get { return _ColVisibleNumber; }
            set
            {
                if (value != _ColVisibleNumber)
                {
                    _ColVisibleNumber = value;
                    OnPropertyChanged("ColVisibleNumber");
                    UpdateLastUser();
                }
            }
        }

        private bool _ColVisibleDelta = true;
        public bool ColVisibleDelta
        {
            get { return _ColVisibleDelta; }
            set
            {
                if (value != _ColVisibleDelta)
                {
                    _ColVisibleDelta = value;
                    OnPropertyChanged("ColVisibleDelta");
                    UpdateLastUser();
                }
            }
        }

        private bool _ColVisibleDate = true;
        public bool ColVisibleDate
        {
            get { return _ColVisibleDate; }
            set
            {
                if (value != _ColVisibleDate)
                {
                    _ColVisibleDate = value;
                    OnPropertyChanged("ColVisibleDate");
                    UpdateLastUser();
                }
            }
        }

        private bool _ColVisibleTime = true;
        public bool ColVisibleTime
        {
            get { return _ColVisibleTime; }
            set
            {
                if (value != _ColVisibleTime)
                {
                    _ColVisibleTime = value;
                    OnPropertyChanged("ColVisibleTime");
                    UpdateLastUser();
                }
            }
        }

        private bool _ColVisibleTimeZone = true;
        public bool ColVisibleTimeZone
        {
            get { return _ColVisibleTimeZone; }
            set
            {
                if (value != _ColVisibleTimeZone)
                {
                    _ColVisibleTimeZone = value;
                    OnPropertyChanged("ColVisibleTimeZone");
                    UpdateLastUser();
                }
            }
        }

        private bool _ColVisibleAlarms = Settings.Default.DisplayAlarmsColumnInDataTable;
        public bool ColVisibleAlarms
        {
            get { return _ColVisibleAlarms; }
            set
            {
                if (value != _ColVisibleAlarms)
                {
                    _ColVisibleAlarms = value;
                    OnPropertyChanged("ColVisibleAlarms");
                    UpdateLastUser();
                }
            }
        }




        /// <summary>
        /// Starting value of every ColWidth property below.
        /// </summary>
        private const int DEFAULT_COLUMN_WIDTH = 100;
        
        private int _ColWidthNumber = DEFAULT_COLUMN_WIDTH;
        public int ColWidthNumber
        {
            get { return _ColWidthNumber; }
            set
            {
                if (value != _ColWidthNumber)
                {
                    _ColWidthNumber = value;
                    OnPropertyChanged("ColWidthNumber");
                    UpdateLastUser();
                }
            }
        }

        private int _ColWidthDate = DEFAULT_COLUMN_WIDTH;
        public int ColWidthDate
        {
            get { return _ColWidthDate; }
            set
            {
                if (value != _ColWidthDate)
                {
                    _ColWidthDate = value;
                    OnPropertyChanged("ColWidthDate");
                    UpdateLastUser();
                }
            }
        }

        private int _ColWidthDelta = DEFAULT_COLUMN_WIDTH;
        public int ColWidthDelta
        {
            get { return _ColWidthDelta; }
            set
            {
                if (value != _ColWidthDelta)
                {
                    _ColWidthDelta = value;
                    OnPropertyChanged("ColWidthDelta");
                    UpdateLastUser();
                }
            }
        }

        private int _ColWidthTime = DEFAULT_COLUMN_WIDTH;
        public int ColWidthTime
        {
            get { return _ColWidthTime; }
            set
            {
                if (value != _ColWidthTime)
                {
                    _ColWidthTime = value;
                    OnPropertyChanged("ColWidthTime");
                    UpdateLastUser();
                }
            }
        }

        private int _ColWidthTimeZone = DEFAULT_COLUMN_WIDTH;
        public int ColWidthTimeZone
        {
            get { return _ColWidthTimeZone; }
            set
            {
                if (value != _ColWidthTimeZone)
                {
                    _ColWidthTimeZone = value;
                    OnPropertyChanged("ColWidthTimeZone");
                    UpdateLastUser();
                }
            }
        }

        private int _ColWidthAlarms = DEFAULT_COLUMN_WIDTH;
        public int ColWidthAlarms
        {
            get { return _ColWidthAlarms; }
            set
            {
                if (value != _ColWidthAlarms)
                {
                    _ColWidthAlarms = value;
                    OnPropertyChanged("ColWidthAlarms");
                    UpdateLastUser();
                }
            }
        }





        




        /// <summary>
        /// Default order of the fixed columns: number 0, date 1, time 2, time zone 3, delta 4,
        /// alarms 5. Like the other groups, each setter notifies only on a real change.
        /// </summary>
        private int _ColLocationNumber;
        public int ColLocationNumber
        {
            get { return _ColLocationNumber; }
            set
            {
                if (!_ColLocationNumber.Equals(value))
                {
                    _ColLocationNumber = value;
                    OnPropertyChanged("ColLocationNumber");
                    UpdateLastUser();
                }
            }
        }

        private int _ColLocationDate = 1;
        public int ColLocationDate
        {
            get { return _ColLocationDate; }
            set
            {
                if (!_ColLocationDate.Equals(value))
                {
                    _ColLocationDate = value;
                    OnPropertyChanged("ColLocationDate");
                    UpdateLastUser();
                }

            }
        }
        
        private int _ColLocationTime = 2;
        public int ColLocationTime
        {
            get { return _ColLocationTime; }
            set
            {
                if (!_ColLocationTime.Equals(value))
                {
                    _ColLocationTime = value;
                    OnPropertyChanged("ColLocationTime");
                    UpdateLastUser();
                }
            }
        }

        private int _ColLocationTimeZone = 3;
        public int ColLocationTimeZone
        {
            get { return _ColLocationTimeZone; }
            set
            {
                if (!_ColLocationTimeZone.Equals(value))
                {
                    _ColLocationTimeZone = value;
                    OnPropertyChanged("ColLocationTimeZone");
                    UpdateLastUser();
                }
            }
        }
        
        private int _ColLocationDelta = 4;
        public int ColLocationDelta
        {
            get { return _ColLocationDelta; }
            set
            {
                if (!_ColLocationDelta.Equals(value))
                {
                    _ColLocationDelta = value;
                    OnPropertyChanged("ColLocationDelta");
                    UpdateLastUser();
                }
            }
        }

        private int _ColLocationAlarms = 5;
        public int ColLocationAlarms
        {
            get { return _ColLocationAlarms; }
            set
            {
                if (value != _ColLocationAlarms)
                {
                    _ColLocationAlarms = value;
                    OnPropertyChanged("ColLocationAlarms");
                    UpdateLastUser();
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Shared constructor body. When childrenInitialized is false the date-range observer is
        /// attached here. The linked-report constructor passes true and attaches it only after
        /// copying Children, because the observer reads Children.DateRangeVM.
        /// </summary>
        private MTGrid(bool childrenInitialized)
        {
            if (UserDefaultTitle)
                _title = Properties.Resources.UntitledGrid;
            // List must exist before CreateDataGrid, since the grid gets this report as its
            // DataContext.
            List = new ObservableCollection<MTGridRow>();

            Grid = CreateDataGrid();
            // Lets a scroll requested while the grid was hidden run once it becomes visible.
            Grid.IsVisibleChanged += Grid_IsVisibleChanged;

            if (!childrenInitialized)
                InitializeTimesliceObserver();
        }

        public MTGrid() : this(false) { }

        public MTGrid(Dataset dataset) : this(false)
        {
            AddDataset(dataset);
        }

        /// <summary>A table of the same datasets as <paramref name="baseReport"/> (a linked report).</summary>
        public MTGrid(MTReport baseReport) : this(baseReport != null)
        {
            // With a null baseReport, this(false) has already attached the observer, so the result
            // behaves like the parameterless constructor.
            if (baseReport == null) return;
            // Assigns the base report's Children, cooling flags and marker collections, so this
            // table shows the same views.
            Children = baseReport.Children;
            CoolingFlags = baseReport.CoolingFlags;
            TimeMarkerCollections = baseReport.TimeMarkerCollections;
            IsReadOnly = baseReport.IsReadOnly;
            InitializeTimesliceObserver();
            // A read-only linked table starts out unmodified.
            if (IsReadOnly) Modified = false;
        }

        /// <summary>
        /// Reads optional fields by DeserializationVersion threshold and leaves the defaults for
        /// anything older. For example, version 3 passes the &gt; 0 and &gt; 2 checks, so it
        /// restores the date, time, delta and time zone settings, but keeps the default number,
        /// location and alarm settings.
        /// </summary>
        public MTGrid(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            List = new ObservableCollection<MTGridRow>();

            Grid = CreateDataGrid();

            if (DeserializationVersion > 0)
            {
                // The per-view column widths and display indices are only held here;
                // OnDeserialization applies them and then drops them.
                tempColumnWidths = (int[])info.GetValue(DATA_COLUMN_WIDTHS, typeof(int[]));
                tempColumnLocations = (int[])info.GetValue(DATA_COLUMN_LOCATIONS, typeof(int[]));

                ColWidthDate = info.GetInt32(COLUMN_WIDTH_DATE);
                ColWidthTime = info.GetInt32(COLUMN_WIDTH_TIME);
                ColWidthDelta = info.GetInt32(COLUMN_WIDTH_DELTA);

                ColVisibleDate = info.GetBoolean(COLUMN_VISIBILE_DATE);
                ColVisibleTime = info.GetBoolean(COLUMN_VISIBILE_TIME);
                ColVisibleDelta = info.GetBoolean(COLUMN_VISIBILE_DELTA);
            }
            if (DeserializationVersion > 2)
            {
                ColWidthTimeZone = info.GetInt32(COLUMN_WIDTH_TIMEZONE);
                ColVisibleTimeZone = info.GetBoolean(COLUMN_VISIBILE_TIMEZONE);
            }
            if (DeserializationVersion > 4)
            {
                ColVisibleNumber = info.GetBoolean(COLUMN_VISIBILE_NUMBER);
                ColWidthNumber = info.GetInt32(COLUMN_WIDTH_NUMBER);
                ColLocationNumber = info.GetInt32(COLUMN_LOCATION_NUMBER);

                ColLocationDate = info.GetInt32(COLUMN_LOCATION_DATE);
                ColLocationTime = info.GetInt32(COLUMN_LOCATION_TIME);
                ColLocationTimeZone = info.GetInt32(COLUMN_LOCATION_TIMEZONE);
                ColLocationDelta = info.GetInt32(COLUMN_LOCATION_DELTA);
            }
            if (DeserializationVersion > 7)
            {
                ColVisibleAlarms = info.GetBoolean(COLUMN_VISIBLE_ALARMS);
                ColWidthAlarms = info.GetInt32(COLUMN_WIDTH_ALARMS);
                ColLocationAlarms = info.GetInt32(COLUMN_LOCATION_ALARMS);
            }

            // Attached last, after the base constructor has restored Children and its date-range
            // view model.
            InitializeTimesliceObserver();
        }

        void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Scrolls only when a scroll was deferred, the grid is now visible and a row is
            // selected.
            if (_isScrollPending && Grid != null && Grid.IsVisible && Grid.SelectedItem != null)
            {
                Grid.ScrollIntoView(Grid.SelectedItem);
                _isScrollPending = false;
            }
        }

        private void InitializeTimesliceObserver()
        {
            // A change to the start date, end date or visible flag recomputes row visibility
            // before the delta span. The refreshed view is then in place when UpdateTimeDelta
            // reads Grid.Items.
            _DateRangeObserver = new PropertyObserver<DateRangeViewModel>(Children.DateRangeVM)
                .RegisterHandler(d => d.StartDate, nullObj =>
                {
                    UpdateVisibility();
                    UpdateTimeDelta();
                })
                .RegisterHandler(d => d.EndDate, nullObj =>
                {
                    UpdateVisibility();
                    UpdateTimeDelta();
                })
                .RegisterHandler(d => d.Visible, nullObj =>
                {
                    UpdateVisibility();
                    UpdateTimeDelta();
                });
        }
        #endregion Constructors

        /// <summary>
        /// Used only between the deserialization constructor and OnDeserialization.
        /// </summary>
        private int[] tempColumnWidths;
        private int[] tempColumnLocations;

        #region Serialization
        /// <summary>
        /// These key strings are stored in serialized reports; changing one leaves existing saved
        /// data unreadable under that key.
        /// </summary>
        const string DATA_COLUMN_WIDTHS = "ColumnWidths";
        const string COLUMN_WIDTH_NUMBER = "ColWidthNumber";
        const string COLUMN_WIDTH_DATE = "ColWidthDate";
        const string COLUMN_WIDTH_TIME = "ColWidthTime";
        const string COLUMN_WIDTH_TIMEZONE = "ColWidthTimeZone";
        const string COLUMN_WIDTH_DELTA = "ColWidthDelta";
        const string COLUMN_WIDTH_ALARMS = "ColWidthAlarms";
        const string COLUMN_VISIBILE_NUMBER = "ColVisibleNumber";
        const string COLUMN_VISIBILE_DATE = "ColVisibleDate";
        const string COLUMN_VISIBILE_TIME = "ColVisibleTime";
        const string COLUMN_VISIBILE_TIMEZONE = "ColVisibleTimeZone";
        const string COLUMN_VISIBILE_DELTA = "ColVisibleDelta";
        const string COLUMN_VISIBLE_ALARMS = "ColVisibleAlarms";
        const string COLUMN_LOCATION_NUMBER = "ColLocationNumber";
        const string COLUMN_LOCATION_DATE = "ColLocationDate";
        const string COLUMN_LOCATION_TIME = "ColLocationTime";
        const string COLUMN_LOCATION_TIMEZONE = "ColLocationTimeZone";
        const string COLUMN_LOCATION_DELTA = "ColLocationDelta";
        const string COLUMN_LOCATION_ALARMS = "ColLocationAlarms";
        const string DATA_COLUMN_LOCATIONS = "ColumnLocations";

        /// <summary>
        /// Sets the column widths to the retreived serialized data. 
        /// Note that this method will not work if data was serialized on a smaller resolution screen then
        /// the current one.
        /// </summary>
        /// <param name="ctxt"></param>
        [OnDeserialized]
        private void OnDeserialization(StreamingContext ctxt)
        {
            if (tempColumnWidths != null && tempColumnLocations != null)
            {
                for (int i = 0; i < Math.Min(DisplayIndices.Count, tempColumnWidths.Length); i++)
                {
                    DisplayIndices[i].Width = new DataGridLength(tempColumnWidths[i]);
                    DisplayIndices[i].DisplayIndex = tempColumnLocations[i];
                }
            }

            Modified = false;
            tempColumnWidths = null;
            tempColumnLocations = null;
        }
        #endregion


        #region Column Handling

        #region Data Series Collection of Predefined Units

        #region Predefined Series

        /// <summary>
        /// The base class handles the new views first, then columns and rows are added for them.
        /// </summary>
        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            base.ViewStateAdded(addedViews);

            AddSeries(addedViews);
        }

        /// <summary>
        /// Each removed view is unhooked and its column dropped, one at a time.
        /// </summary>
        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            base.ViewStateRemoved(removedViews);

            foreach (ViewStateBase view in removedViews)
            {
                this.RemoveSeries(view);
            }
        }

        /// <summary>
        /// Convenience wrapper around the list overload for a single view.
        /// </summary>
        public void AddSeries(ViewStateBase viewState)
        {
            AddSeries(new[] { viewState });
        }

        /// <summary>
        /// The list must not be empty, because states[0] is read whenever no value columns exist
        /// yet, to set the header mode. Steps: hook point changes, rebuild rows, append one column
        /// per state (AddColumn retags all columns by position), then collapse the columns of
        /// hidden views.
        /// </summary>
        public void AddSeries(IList<ViewStateBase> states)
        {
            if (DisplayIndices.Count == 0)
                Children.HeaderMode = states[0].HeaderMode;

            foreach (ViewStateBase state in states)
            {
                state.ViewPointsChanged += state_ViewPointsChanged;
            }

            Populate();
            AddColumn(states.Count);
            SetColumnVisibilities();
        }

        /// <summary>Unhooks the views, which a linked report may go on showing.</summary>
        public override void Dispose()
        {
            foreach (ViewStateBase state in Children)
                state.ViewPointsChanged -= state_ViewPointsChanged;
            base.Dispose();
        }

        /// <summary>
        /// remove the corresponding column to the Data Series collection removal
        /// </summary>
        private void RemoveSeries(ViewStateBase viewState)
        {
            // Unhooks before anything else, so this report stops reacting to point changes from
            // the removed view.
            viewState.ViewPointsChanged -= state_ViewPointsChanged;
            
            // The column is found by its tag rather than by position, because Children has already
            // lost the view and positions have shifted.
            TaggableDataGridTextColumn column = DisplayIndices.FirstOrDefault(a => a.Tag == viewState);
            Grid.Columns.Remove(column);
            DisplayIndices.Remove(column);

            // A disposed report only drops the column; it does not rebuild.
            if (IsDisposed)
            {
                return;
            }

            // After a removal, column i must rebind to Values[i] of the new Children[i], so the
            // rows are rebuilt and the columns retagged.
            Populate();
            UpdateColumns();
        }

        #endregion

        #endregion

        #region Generation of Variable 

        /// <summary>
        /// add space for the Time and Delta column
        /// </summary>
        private void AddColumn()
        {
            // Adds a single value column.
            AddColumn(1);
        }

        /// <summary>
        /// add columns as specified
        /// </summary>
        private void AddColumn(int columns)
        {
            // New columns are appended at the end of both the grid and DisplayIndices;
            // UpdateColumns then gives them their tag, binding and header.
            for (int i = 0; i < columns; i++)
            {
                TaggableDataGridTextColumn column = new TaggableDataGridTextColumn();
                Grid.Columns.Add(column);
                DisplayIndices.Add(column);
            }

            UpdateColumns();
        }

        public override void RefreshLocalization()
        {
            base.RefreshLocalization();

            // The date column is rebound with a fixed year-month-day pattern, and UpdateColumns
            // rebuilds the per-view bindings and headers.
            this.Grid.ColumnDate.Binding = new CultureAwareBinding(@"Time") { StringFormat = @"yyyy-MM-dd" };
            UpdateColumns();

            foreach (TimeMarkerCollection timeMarkerCollection in TimeMarkerCollections)
            {
                timeMarkerCollection.RefreshTime();
            }
            // A snapshot of the data rows is taken, and each alarm aggregator re-raises its change
            // notification so culture-dependent text is redrawn.
            foreach (MTDataGridRow item in List.OfType<MTDataGridRow>().ToArray())
            {
                item.AlarmAggregator.ForcePropChanged();
            }
        }

        /// <summary>
        /// With no rows at all, no marker row is added here. Otherwise the marker row goes before
        /// the first row whose UTC time is at or after the marker's time. For example, with rows at
        /// 10:00, 10:05 and 10:10, a 10:05 marker lands at index 1; a marker after every row is
        /// appended.
        /// </summary>
        protected override void ProcessAddTimeMarker(TimeMarker marker)
        {
            if (List.Count == 0)
                return;

            MTGridMarkerRow markerRow = new MTGridMarkerRow(marker);
            if (marker.Time.ToUniversalTime() <= List[0].Time.ToUniversalTime())
            {
                List.Insert(0, markerRow);
            }
            else
            {
                MTGridRow nextRow = List.FirstOrDefault(a => marker.Time.ToUniversalTime() <= a.Time.ToUniversalTime());
                int index = List.IndexOf(nextRow);
                if (index < 0)
                    List.Add(markerRow);
                else
                    List.Insert(index, markerRow);
            }

            // Subscribes so marker_TimeChanged can move the row later; ProcessRemoveTimeMarker
            // unsubscribes it.
            marker.TimeChanged += marker_TimeChanged;
        }

        protected override void ProcessRemoveTimeMarker(TimeMarker marker)
        {
            // SingleOrDefault expects at most one row per marker and throws if it finds two.
            MTGridMarkerRow markerRow = List.OfType<MTGridMarkerRow>().SingleOrDefault(a => a.Marker == marker);
            if (markerRow != null)
            {
                List.Remove(markerRow);
                markerRow.Dispose();
            }

            marker.TimeChanged -= marker_TimeChanged;
        }

        private void marker_TimeChanged(TimeMarker marker, MarkerTimeChangedEventArgs e)
        {
            // Moves an existing marker row to the position that matches its new time.
            MTGridMarkerRow markerRow = List.OfType<MTGridMarkerRow>().SingleOrDefault(a => a.Marker == marker);
            if (markerRow == null)
                return;

            int oldIndex = List.IndexOf(markerRow);
            MTGridRow nextRow = List.FirstOrDefault(a => marker.Time.ToUniversalTime() <= a.Time.ToUniversalTime());
            int newIndex;
            if (nextRow == null)
            {
                // With no row at or after the new time, the marker moves to the end.
                newIndex = List.Count - 1;
            }
            else
            {
                newIndex = List.IndexOf(nextRow);
                // Move removes the item before inserting it, so a target after the old position
                // shifts down by one. For example, in [A 10:00, M, B 10:05, C 10:10], moving M to
                // 10:07 finds C at 3, which becomes 2, and gives [A, B, M, C].
                if (oldIndex < newIndex)
                    newIndex--;
            }

            if (oldIndex != newIndex)
            {
                if (newIndex < 0)
                    List.Move(oldIndex, 0);
                else
                    List.Move(oldIndex, newIndex);
            }
        }

        /// <summary>
        /// redefines all meta information associated within each column
        /// </summary>
        private void UpdateColumns()
        {
            // Does nothing while any dataset is null or no value columns exist.
            if (Children.Datasets.Any(a => a == null) ||
                DisplayIndices.Count == 0)
                return;

            UpdateTimeFormat();

            // Only as many columns as there are both views and columns are configured; extra
            // columns keep their previous settings.
            for (int i = 0; i < Math.Min(Children.Count, DisplayIndices.Count); i++)
            {
                DisplayIndices[i].Tag = Children[i];

                DisplayIndices[i].Index = i;

                // Each column binds one-way to position i of the row's Values, with the view's
                // format string and rounding to its Resolution through RoundValueConverter.
                DisplayIndices[i].Binding = new CultureAwareBinding(@"Values[" + i + @"]")
                {
                    StringFormat = Children[i].ValueStringFormat,
                    Converter = RoundValueConverter.Instance,
                    ConverterParameter = Children[i].Resolution,
                    Mode = BindingMode.OneWay
                };
                DisplayIndices[i].Header = GetColumnHeaderString(i);
                // User sorting is off, so the displayed order stays List's time order.
                DisplayIndices[i].CanUserSort = false;

                // Each pass creates a new cell style on top of the grid's style, adding
                // double-click selection and right-aligned text.
                DisplayIndices[i].CellStyle = new Style
                {
                    TargetType = typeof(DataGridCell),
                    BasedOn = Grid.CellStyle,
                    Setters =
                    {
                        new EventSetter
                            {Event = Control.MouseDoubleClickEvent, Handler = new MouseButtonEventHandler(DataGridCell_MouseDoubleClick)},
                        new Setter {Property = TextBlock.TextAlignmentProperty, Value = TextAlignment.Right}
                    }
                };
            }
        }

        internal void UpdateTimeFormat()
        {
            DataGridTextColumn timeColumn = Grid.ColumnTime;
            // The time column's format is derived from the reading-rate seconds of every dataset.
            timeColumn.Binding = new CultureAwareBinding(@"Time") { StringFormat = GetTimeBaseString(Children.Datasets.Select(a=>a.ReadingRate.Seconds)) };
        }

        #endregion

        /// <summary>
        /// Builds a three-line header: channel header text, title and unit label, separated by
        /// CRLF. aggregatorIndex must be a valid Children index.
        /// </summary>
        public string GetColumnHeaderString(int aggregatorIndex)
        {
            ViewStateBase viewState = Children[aggregatorIndex];
            return string.Format("{0}\r\n{1}\r\n{2}", viewState.ChannelHeaderText, viewState.Title, viewState.Unit.Label);
        }

        protected override void OnViewPropertyChanged(ViewStateBase viewSender,
            PropertyChangedEventArgs args)
        {
            if (DisplayIndices.Count > 0)
            {
                // The column is found by the view's position in Children; views beyond the column
                // list are ignored.
                int index = Children.IndexOf(viewSender);
                if (index < DisplayIndices.Count)
                {
                    TaggableDataGridTextColumn column = DisplayIndices[index];
                    switch (args.PropertyName)
                    {
                        case "Title":
                            column.Header = GetColumnHeaderString(index);
                            break;

                        case "Visible":
                            column.Visibility = viewSender.Visible ? Visibility.Visible : Visibility.Collapsed;
                            // Hiding or showing a column changes which values count toward alarms,
                            // so every data row's aggregator re-aggregates.
                            foreach (var row in List.ToArray().OfType<MTDataGridRow>())
                            {
                                row.AlarmAggregator.ReAggregate();
                            }
                            break;

                        case "ValueStringFormat":
                            UpdateColumns();
                            break;

                        case "Unit":
                            UpdateColumns();
                            break;

                        case "SelectedIndex":
                            // Turns the view's point index into a List index. With the date filter
                            // on, the grid index is counted from the first visible row and clamped
                            // at 0; for example, an absolute index of 12 with firstVisibleRow 5
                            // selects grid row 7.
                            int absoluteIndex = IndexViewToAbsolute(viewSender.SelectedIndex, viewSender);
                            if (Children.DateRangeVM.Visible)
                            {
                                Grid.SelectedIndex = Math.Max(0, absoluteIndex - firstVisibleRow);
                            }
                            else
                            {
                                Grid.SelectedIndex = absoluteIndex;
                            }

                            if (Grid.SelectedIndex > -1)
                            {
                                // The current item is set from List by the absolute index. The
                                // scroll waits for Grid_IsVisibleChanged when the grid is hidden.
                                Grid.Items.MoveCurrentTo(List[absoluteIndex]);
                                if (!Grid.IsVisible)
                                {
                                    _isScrollPending = true;
                                }
                                else if (Grid.SelectedItem != null)
                                {
                                    Grid.ScrollIntoView(Grid.SelectedItem);
                                }
                            }
                            break;
                    }
                }
            }

            // The base class always gets the notification, even when no column matched.
            base.OnViewPropertyChanged(viewSender, args);
        }

        /// <summary>
        /// Only collapses the columns of hidden views; columns of visible views are left as they
        /// are. It assumes a column exists at every child index.
        /// </summary>
        private void SetColumnVisibilities()
        {
            foreach (ViewStateBase view in Children)
            {
                if (view.Visible)
                {
                    continue;
                }

                int index = Children.IndexOf(view);
                TaggableDataGridTextColumn column = DisplayIndices[index];
                column.Visibility = view.Visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion

        #region DataGrid Handling

        private MTDataGrid CreateDataGrid()
        {
            MTDataGrid grid = new MTDataGrid();

            // The grid's bindings resolve against this report, and copying to the clipboard
            // includes the column headers.
            grid.DataContext = this;
            grid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            grid.deltaColumn.TimeSync = _timeDeltaSync;
            return grid;
        }

        /// <summary>
        /// When a Data point is double clicked, we need to highlight the point on the 
        /// datasets.
        /// </summary>
        /// <param name="sender">The parent, or sender, of this message.</param>
        /// <param name="e">The args pertaining to this event.</param>
        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The clicked column's Index identifies the view, and the grid's selected row
            // identifies the time. Nothing happens when no row is selected.
            TaggableDataGridTextColumn column = (sender as DataGridCell).Column as TaggableDataGridTextColumn;
            if (Grid.SelectedIndex != -1)
            {
                SelectIndex(Grid.SelectedIndex, column.Index);
            }
        }

        #endregion

        #region Populate/Update Data Block

        /// <summary>
        /// Recreate list using a quicker algorithm
        /// </summary>
        private ObservableCollection<MTGridRow> PopulateFromSameTimeBase()
        {
            ObservableCollection<MTGridRow> collection = new ObservableCollection<MTGridRow>();

            if (Children.Count == 0)
                return collection;

            int i = 0;
            List<TimeMarker> markers = TimeMarkerCollections.SelectMany(a => a.Markers).OrderBy(a => a.Time).ToList();

            TimeMarker marker = null;

            foreach (DateTime time in Children[0].Time)
            {
                marker = markers.ListFirstOrDefault();
                while (marker != null && marker.Time.ToUniversalTime() <= time.ToUniversalTime())
                {
                    collection.Add(new MTGridMarkerRow(marker));
                    markers.RemoveAt(0);
                    marker = markers.ListFirstOrDefault();
                }

                var alarmLocations = Children
                   .Select(a => new ViewStateAlarmLocation(a, i)).ToArray();
                collection.Add(new MTDataGridRow(i + 1, time,
                    Children.Select(a => a.Values[i]).ToArray(),
                    new ReportAlarmAggregator(alarmLocations, time)));

                i++;
            }

            // Leftover markers later than the last time are appended only when at least one data
            // row exists.
            if (i > 0)
            {
                foreach (TimeMarker remaining in markers)
                    collection.Add(new MTGridMarkerRow(remaining));
            }

            return collection;
        }

        /// <summary>
        /// Merges the children's separate time series in time order. indices[j] is the next unread
        /// point of child j. Each round finds the earliest UTC time among all heads, takes a value
        /// from every child whose head has that exact time and advances it, and leaves the others
        /// null. For example, A at 10:00 and 10:10 with B at 10:00 and 10:05 gives rows 10:00 (A,
        /// B), 10:05 (-, B) and 10:10 (A, -).
        /// </summary>
        private ObservableCollection<MTGridRow> PopulateFromDifferentTimeBase()
        {
            int[] indices = new int[Children.Count];
            int i = 0;
            ObservableCollection<MTGridRow> collection = new ObservableCollection<MTGridRow>();
            List<TimeMarker> markers = TimeMarkerCollections.SelectMany(a => a.Markers)
                                                            .OrderBy(a => a.Time.ToUniversalTime()).ToList();
            TimeMarker marker = null;
            while (true)
            {
                List<ViewStateAlarmLocation> alarmLocations = new List<ViewStateAlarmLocation>();

                DateTime earliestTime = DateTime.MaxValue;
                for (int j = 0; j < indices.Length; j++)
                {
                    int index = indices[j];
                    ViewStateBase state = Children[j];

                    // Values.Count bounds the index into Time, so both lists must be the same
                    // length.
                    if (index < state.Values.Count)
                    {
                        DateTime localTime = state.Time[index].ToUniversalTime();
                        if (earliestTime > localTime)
                            earliestTime = localTime;
                    }
                }

                if (earliestTime == DateTime.MaxValue) // No times were found
                {
                    //End of list.
                    break;
                }

                DBox[] columnValues = new DBox[Children.Count];

                //Determine Columns
                for (int j = 0; j < indices.Length; j++)
                {
                    int index = indices[j];
                    ViewStateBase state = Children[j];

                    if (index < state.Values.Count)
                    {
                        if (state.Time[index].ToUniversalTime() == earliestTime)
                        {
                            columnValues[j] = state.Values[index];

                            alarmLocations.Add(new ViewStateAlarmLocation(state, index));
                            indices[j]++;
                        }
                    }
                }

                // Markers at or before this row's time are emitted ahead of it, keeping List in
                // time order.
                while ((marker = markers.ListFirstOrDefault()) != null && marker.Time.ToUniversalTime() <= earliestTime)
                {
                    collection.Add(new MTGridMarkerRow(marker));
                    markers.RemoveAt(0);
                }

                var time = earliestTime.ToLocalTime(); // List MTGridRow.Time property is locally based
                // Rows are numbered from 1 through the pre-increment.
                collection.Add(new MTDataGridRow(++i, time, columnValues, new ReportAlarmAggregator(alarmLocations, time)));
            }

            if (i > 0)
            {
                foreach (TimeMarker remaining in markers)
                    collection.Add(new MTGridMarkerRow(remaining));
            }
            return collection;
        }

        private void Populate()
        {
            List.Clear();

            // The same-time-base path is taken only when every child is a DatasetViewState and the
            // datasets pass AllElementsEqualC; anything else uses the merge.
            if (Children.All(a => a is DatasetViewState) &&
                Children.Datasets.AllElementsEqualC())
            {
                List = PopulateFromSameTimeBase();
            }
            else
            {
                List = PopulateFromDifferentTimeBase();
            }

            // Visibility comes before the delta span, as in the date-range handlers.
            UpdateVisibility();
            UpdateTimeDelta();
        }

        /// <summary>
        /// Updates the time delta shown on the data tables based on the minimum delta
        /// timebase of each dataset
        /// </summary>
        private void UpdateTimeDelta()
        {
            // An empty List leaves the sync object unchanged.
            if (List.Count > 0)
            {
                IEnumerable<MTDataGridRow> visibleRows = Grid.Items.OfType<MTDataGridRow>();
                MTDataGridRow firstRow = visibleRows.FirstOrDefault();
                MTDataGridRow lastRow = visibleRows.LastOrDefault();
                // The span runs from the first to the last data row in the grid's items. It falls
                // back to List's first and last rows, which may be marker rows.
                DateTime timeStart = firstRow != null ? firstRow.Time : List[0].Time;
                DateTime timeEnd = lastRow != null ? lastRow.Time : List[List.Count - 1].Time;

                _timeDeltaSync.StartTime = timeStart;
                _timeDeltaSync.EndTime = timeEnd;
                // Both checks compare the epoch as it was before this call, and clamp it into the
                // span. For example, start 10:00, end 11:00 and epoch 9:30 moves the epoch to
                // 10:00.
                DateTime epochTime = _timeDeltaSync.Epoch.ToUniversalTime();
                if (epochTime < _timeDeltaSync.StartTime.ToUniversalTime())
                {
                    _timeDeltaSync.Epoch = _timeDeltaSync.StartTime;
                }
                if (epochTime > _timeDeltaSync.EndTime.ToUniversalTime())
                {
                    _timeDeltaSync.Epoch = _timeDeltaSync.EndTime;
                }
                // The smallest reading rate in seconds across datasets becomes the minimum step,
                // or 1 second when there are no datasets.
                var timeDeltas = Children.Datasets.Select(a=>a.ReadingRate.Seconds).ToArray();
                if (timeDeltas.Length > 0)
                {
                    _timeDeltaSync.MinTimeDeltaSeconds = timeDeltas.Min();
                }
                else
                {
                    _timeDeltaSync.MinTimeDeltaSeconds = 1d;
                }
            }
        }

        /// <summary>
        /// Places one newly added point. Its time is looked up through the first equal item in the
        /// view's Values.
        /// </summary>
        private void InsertPoint(DBox item, ViewStateBase view)
        {
            int viewIndex = Children.IndexOf(view);
            int index = view.Values.IndexOf(item);

            // Iterate through item collection to find appropiate datetime index
            int i;
            // Scans backward over data rows only. An equal UTC time fills this view's slot in the
            // existing row; the first earlier row gets a new row inserted right after it. For
            // example, with data rows at 10:00 and 10:10, a 10:05 point skips 10:10 and is
            // inserted after 10:00.
            for (i = List.Count - 1; i >= 0; i--)
            {
                MTDataGridRow row = List[i] as MTDataGridRow;
                if (row != null)
                {
                    DateTime viewTime = view.Time[index].ToUniversalTime();
                    DateTime gridTime = List[i].Time.ToUniversalTime();
                    if (viewTime == gridTime)
                    {
                        row.Values[viewIndex] = item;
                        row.PropChanged();

                        break;
                    }
                    else if (viewTime > gridTime)
                    {//Insert at BOX location

                        DBox[] insertValues = new DBox[Children.Count];
                        insertValues[viewIndex] = item;
                        DateTime insertTime = view.Time[index];
                        var alarmLocations = new[] { new ViewStateAlarmLocation(view, index) };
                        // The new row is numbered i + 2; the numbers of the rows after it are not
                        // changed.
                        List.Insert(i + 1, new MTDataGridRow(i + 2, insertTime, insertValues,
                            new ReportAlarmAggregator(alarmLocations, insertTime)));

                        break;
                    }
                }
            }

            // When no data row is at or before the point, the new row goes after the leading
            // marker rows whose time is at or before it, and is numbered 1.
            if (i < 0)
            {
                DBox[] insertValues = new DBox[Children.Count];
                insertValues[viewIndex] = item;
                DateTime insertTime = view.Time[index];
                int insertAt = List.TakeWhile(r => !(r is MTDataGridRow) &&
                    r.Time.ToUniversalTime() <= insertTime.ToUniversalTime()).Count();
                var alarmLocations = new[] { new ViewStateAlarmLocation(view, index) };
                List.Insert(insertAt, new MTDataGridRow(1, insertTime, insertValues,
                    new ReportAlarmAggregator(alarmLocations, insertTime)));
            }

            //Check time delta
            UpdateTimeDelta();
        }

        #endregion

        /// <summary>
        /// Applies this report's visibility properties to all of its children.
        /// </summary>
        private void UpdateVisibility()
        {
            // Positions in Children whose view is currently visible.
            List<int> visibleIndices = new List<int>();

            //index visible indices first... since discrete, can't only check last
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i].Visible)
                    visibleIndices.Add(i);
            }

            int index = 0;
            firstVisibleRow = -1;
            DateTime startLocalTime = Children.DateRangeVM.StartDate.ToUniversalTime(),
                endLocalTime = Children.DateRangeVM.EndDate.ToUniversalTime();
            // Iterates a copy of List while setting each row's Visibility.
            foreach (MTGridRow row in System.Linq.Enumerable.ToList(this.List))
            {
                // With the date filter off, every row is shown. With it on, a row needs a UTC time
                // inside the range and CanBeVisible; a data row also needs a non-null value in
                // some visible column. For example, with visible indices {0, 2}, values [null, 5,
                // null] hide the row.
                bool visible = Children.DateRangeVM.Visible ? (row.Time.ToUniversalTime() >= startLocalTime &&
                                            row.Time.ToUniversalTime() <= endLocalTime && row.CanBeVisible &&
                                            (row as MTDataGridRow != null ? 
                                                HasVisibleReadings(row as MTDataGridRow, visibleIndices) : 
                                                true)) : 
                                            true;
                row.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
                if (visible && firstVisibleRow == -1)
                {
                    firstVisibleRow = index;
                }
                index++;
            }

            // Refreshes the default view over the grid's ItemsSource so the new visibility takes
            // effect.
            ICollectionView view = CollectionViewSource.GetDefaultView(this.Grid.ItemsSource);
            if (view != null)
                view.Refresh();
        }

        /// <summary>
        /// Returns true at the first non-null value in a visible column, and false when there are
        /// no visible indices.
        /// </summary>
        private bool HasVisibleReadings(MTDataGridRow row, IEnumerable<int> visibleIndices)
        {
            foreach (int index in visibleIndices)
            {
                if (row.Values[index] != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Responds to events for when one of this report's view states has changed.
        /// </summary>
        void state_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            ViewStateBase viewState = sender as ViewStateBase;
            // Added points are placed one at a time and visibility is recomputed once afterwards;
            // any other change rebuilds every row through Populate.
            if (e.PointsAdded)
            {
                foreach (DBox item in e.AddedPoints)
                {
                    InsertPoint(item, viewState);
                }
                UpdateVisibility();
            }
            else
            {
                Populate();
            }
        }

        /// <summary>
        /// Given an index in the collection of Data points linked with a particular view,
        /// gets the corresponding index in this report's Item Source (as opposed to the
        /// particular view's index of points).
        /// </summary>
        /// <param name="index">index of Data point from one view's perspective</param>
        /// <param name="view">the view in questino.</param>
        /// <returns>and absolute index where this view's particular index exists</returns>
        private int IndexViewToAbsolute(int index, ViewStateBase view)
        {
            // An out-of-range index maps to row 0.
            if (index < 0 || index > view.Time.Count - 1)
                return 0;

            DateTime requiredTime = view.Time[index];
            // Returns the first row of any kind whose local Time equals the point's time exactly,
            // or -1 when none does.
            return this.List.IndexOf(this.List.FirstOrDefault(a => a.Time == requiredTime));
        }

        /// <summary>
        /// Selects the point at a given index on the specified dataset of this MTDataTables's
        /// copy of the source set.
        /// 
        /// If that dataset is not visible (or its point is not visible), there is no effect.
        /// </summary>
        /// <param name="index">The index to highlight.</param>
        /// <param name="valueOffset">The column index of the channel to highlight.</param>
        public void SelectIndex(int index, int valueOffset)
        {
            // Marker rows are ignored; index must be a valid List position and valueOffset a valid
            // Children index.
            MTDataGridRow value = List[index] as MTDataGridRow;
            if (value == null)
                return;

            var _ = value.Values;
            ViewStateBase view = Children[valueOffset];

            // Sets the view's SelectedIndex to the first point whose time matches the row; the
            // SelectedIndex case of OnViewPropertyChanged handles that change when it is reported.
            // If no time matches, nothing changes.
            for (int i = 0; i < view.Values.Count; i++)
            {
                if (view.Time[i] == List[index].Time)
                {
                    Children[valueOffset].SelectedIndex = i;
                    break;
                }
            }
        }

        #region ISerializable Members
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base class state is written first, then the column layout.
            base.GetObjectData(info, context);

            int[] indices = new int[Children.Count];
            int[] widths = new int[Children.Count];
            // A grid that was never loaded has no rendered widths, so it is measured with
            // unbounded width and a height of 1500. Each column is set to zero and then back to
            // star width, so a DisplayValue gets computed.
            if (!Grid.IsLoaded)
            {
                Grid.Measure(new Size(Double.PositiveInfinity, 1500));
                for (int i = 0; i < DisplayIndices.Count; i++)
                {
                    DisplayIndices[i].Width = 0.0; //Set to the minimum size before recalculation
                    Grid.UpdateLayout();
                    DisplayIndices[i].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
            }

            // The first array receives each column's displayed width, cast to int, and is stored
            // under the widths key. The second receives each column's DisplayIndex and is stored
            // under the locations key. The deserialization constructor reads them back under the
            // same keys.
            for (int i = 0; i < DisplayIndices.Count; i++)
            {
                indices[i] = (int)DisplayIndices[i].Width.DisplayValue;
                widths[i] = DisplayIndices[i].DisplayIndex;
            }

            info.AddValue(DATA_COLUMN_WIDTHS, indices);
            info.AddValue(DATA_COLUMN_LOCATIONS, widths);

            info.AddValue(COLUMN_WIDTH_NUMBER, ColWidthNumber);
            info.AddValue(COLUMN_WIDTH_DATE, ColWidthDate);
            info.AddValue(COLUMN_WIDTH_TIME, ColWidthTime);
            info.AddValue(COLUMN_WIDTH_TIMEZONE, ColWidthTimeZone);
            info.AddValue(COLUMN_WIDTH_DELTA, ColWidthDelta);
            info.AddValue(COLUMN_WIDTH_ALARMS, ColWidthAlarms);

            info.AddValue(COLUMN_VISIBILE_NUMBER, ColVisibleNumber);
            info.AddValue(COLUMN_VISIBILE_DATE, ColVisibleDate);
            info.AddValue(COLUMN_VISIBILE_TIME, ColVisibleTime);
            info.AddValue(COLUMN_VISIBILE_TIMEZONE, ColVisibleTimeZone);
            info.AddValue(COLUMN_VISIBILE_DELTA, ColVisibleDelta);
            info.AddValue(COLUMN_VISIBLE_ALARMS, ColVisibleAlarms);

            info.AddValue(COLUMN_LOCATION_NUMBER, ColLocationNumber);
            info.AddValue(COLUMN_LOCATION_DATE, ColLocationDate);
            info.AddValue(COLUMN_LOCATION_TIME, ColLocationTime);
            info.AddValue(COLUMN_LOCATION_TIMEZONE, ColLocationTimeZone);
            info.AddValue(COLUMN_LOCATION_DELTA, ColLocationDelta);
            info.AddValue(COLUMN_LOCATION_ALARMS, ColLocationAlarms);

            // Saving marks the report unmodified.
            Modified = false;
        }
        #endregion
    }
}
