/*
 * Builds a serializable WPF statistics report with one column per Statistic in the window's
 * StatGrid, one row per child view state, one summary per distinct dataset, and sterilization data
 * for sterilization statistics that display data. Every construction path goes through
 * SetDefaults, which creates a new StatisticsWindow and its statistic columns. It then runs
 * FinalizeInit, either directly from the constructor or through OnDeserialized, which adds the
 * deferred sterilization data, hooks the dataset grid columns and clears the initializing flag.
 * GetObjectData saves column widths and display orders by position, and the deserialization
 * constructor reapplies them. Dispose removes each statistic through the collection so that its
 * handlers are detached.
 */
using VelleNix;
using MTCommon.Extensions;
using ObdaLio;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.UsageStatistics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Reports.Grid;

namespace LORRIRIA.Reports.Statistics
{
    [Serializable()]
    public partial class MTStatisticsView : MTReport
    {
        #region Fields

        private const string STATISTICS = "Statistics";            // case sensitive: must be unique in this class

        /// <summary>
        /// Keys for the statistics grid's per-column width and display-index arrays, excluding its
        /// trailing column.
        /// </summary>
        private const string COL_WIDTHS = "ColWidths";
        private const string COL_LOCATIONS = "ColLocations";
        /// <summary>
        /// Keys for the same arrays for the dataset grid; they are read only when the saved version
        /// is above 6.
        /// </summary>
        private const string DS_COL_WIDTHS = "DatasetColWidths";
        private const string DS_COL_LOCATIONS = "DatasetColLocations";
        
        /// <summary>
        /// Holds one entry per SterilizationStatistic whose DisplayData is true;
        /// DisplaySterilizationInfo is true whenever it is non-empty.
        /// </summary>
        private readonly ObservableCollection<SterilizationData> _sterilizationInfo = new ObservableCollection<SterilizationData>();
        /// <summary>
        /// Null until SetDefaults replaces it, which is also where its CollectionChanged handler is
        /// attached.
        /// </summary>
        private ObservableCollection<Statistic> statistics = null;
        /// <summary>
        /// Created anew by each SetDefaults call; Content returns it, and every grid access goes
        /// through it.
        /// </summary>
        private StatisticsWindow _window = null;
        /// <summary>
        /// Stays true until FinalizeInit, so AddColumn skips sterilization data during setup, and
        /// FinalizeInit then adds it for all statistics at once without duplicates.
        /// </summary>
        private bool _isInitializing = true;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Columns created by AddColumn, each tagged with its statistic; RemoveColumn looks up a
        /// statistic's column here by Tag.
        /// </summary>
        private List<TaggableDataGridTextColumn> DisplayIndices = new List<TaggableDataGridTextColumn>();
        /// <summary>
        /// One row per child view state, each holding a value per statistic.
        /// </summary>
        private ObservableCollection<StatisticsGridRow> _statlist = new ObservableCollection<StatisticsGridRow>();
        /// <summary>
        /// One summary per distinct Dataset, even when several child views share it.
        /// </summary>
        private readonly DatasetSummaryCollection _datasetSummaries = new DatasetSummaryCollection();

        /// <summary>
        /// The collection handler is attached inside SetDefaults after the items are already in
        /// place, so the initial statistics raise no CollectionChanged. Their usage is therefore
        /// recorded by the explicit loop.
        /// </summary>
        private MTStatisticsView(bool useDefaultStats)
        {
            if (UserDefaultTitle)
            {
                _title = Properties.Resources.UntitledStatistics;
            }

            if (useDefaultStats)
            {
                ObservableCollection<Statistic> defaultStats = Preferences.DefaultStatistics.DeepCopy();

                // Runs while _isInitializing is still true, so only columns are built here;
                // sterilization data waits for FinalizeInit.
                SetDefaults(defaultStats);

                // Track the statistic(s) that are being used
                foreach (Statistic s in defaultStats)
                {
                    StatisticsManager.UsageStats.AppendStatisticUse(s);
                }
            }
        }

        /// <summary>
        /// Passing a null report selects the default statistics and adds rows for whatever Children
        /// already holds.
        /// </summary>
        public MTStatisticsView() : this((MTReport)null) { }

        public MTStatisticsView(Dataset dataset) : this((MTReport)null)
        {
            // Runs after FinalizeInit has completed, so the instance is fully set up before the
            // dataset is added.
            AddDataset(dataset);
        }

        /// <summary>
        /// Default statistics are used only when there is no source report or it is not a
        /// statistics report; otherwise SetDefaults runs below with the source's statistics, so a
        /// window is built exactly once.
        /// </summary>
        public MTStatisticsView(MTReport report) : this(report == null || report.Type != ReportType.Statistics)
        {
            if (report != null) // Report has already been created
            {
                if (report.Type == ReportType.Statistics) // Copy a StatisticsView report
                {
                    // The cast relies on every report of type Statistics being an
                    // MTStatisticsView.
                    SetDefaults((report as MTStatisticsView).Statistics);
                }

                this.Children = report.Children;
                this.CoolingFlags = report.CoolingFlags;
                this.IsReadOnly = report.IsReadOnly;
            }
            else
            {
                // With no source report, builds a row and, for dataset views, a summary for each
                // child already present.
                foreach (ViewStateBase view in Children)
                {
                    this.AddRow(view);
                    this.AddDatasetSummary(view);
                }
            }

            // Must follow SetDefaults because it reads Statistics and _window.
            FinalizeInit();

            // Read-only reports start with no pending modifications.
            if (IsReadOnly)
            {
                Modified = false;
            }
        }
        #endregion // Constructors

        #region Deserialization

        /// <summary>
        /// SetDefaults rebuilds the window and columns from the saved statistics, and then saved
        /// widths and display indices are applied by position. For example, widths [80,120] and
        /// locations [1,0] give column 0 a fixed width of 80 and display index 1.
        /// </summary>
        protected MTStatisticsView(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            //Get the values from info and assign them to the appropriate properties

            Statistic[] tmpStats = (Statistic[])info.GetValue(STATISTICS, typeof(Statistic[]));

            SetDefaults(tmpStats);

            // Statistics grid layout exists only in data saved with version above 4.
            if (DeserializationVersion > 4)
            {
                int[] widths = (int[])info.GetValue(COL_WIDTHS, typeof(int[]));
                int[] locations = (int[])info.GetValue(COL_LOCATIONS, typeof(int[]));

                if (widths != null && locations != null)
                {
                    // Only the shorter array's length is applied, so mismatched arrays do not
                    // overrun each other.
                    for (int i = 0; i < Math.Min(widths.Length, locations.Length); i++)
                    {
                        _window.StatGrid.Columns[i].Width = new DataGridLength(widths[i]);
                        _window.StatGrid.Columns[i].DisplayIndex = locations[i];
                    }
                }
            }

            if (DeserializationVersion > 6)
            {
                int[] widths = (int[])info.GetValue(DS_COL_WIDTHS, typeof(int[]));
                int[] locations = (int[])info.GetValue(DS_COL_LOCATIONS, typeof(int[]));
                
                if (widths != null && locations != null)
                {
                    for (int i = 0; i < Math.Min(widths.Length, locations.Length); i++)
                    {
                        _window.DatasetGrid.Columns[i].Width = new DataGridLength(widths[i]);
                        _window.DatasetGrid.Columns[i].DisplayIndex = locations[i];
                    }
                }
            }

            // A freshly restored report begins unmodified.
            Modified = false;
        }

        #endregion // Deserialization

        #region Contract Impl

        #region Properties

        /// <summary>
        /// The setter is private; only SetDefaults replaces the collection, and it reattaches the
        /// change handler when it does.
        /// </summary>
        public ObservableCollection<Statistic> Statistics
        {
            get { return statistics; }
            private set { statistics = value; }
        }

        public ObservableCollection<SterilizationData> SterilizationInfo
        {
            get { return _sterilizationInfo; }
        }

        public bool DisplaySterilizationInfo
        {
            get { return SterilizationInfo.Count > 0; }
        }

        public override ReportType Type
        {
            get { return ReportType.Statistics; }
        }

        /// <summary>
        /// Gets the StatList.
        /// </summary>
        /// <value>The StatList.</value>
        public ObservableCollection<StatisticsGridRow> StatList
        {
            get { return _statlist; }
            // Assigning the same instance does nothing, so no change notification is raised.
            set
            {
                if (value == _statlist)
                {
                    return;
                }

                _statlist = value;
                OnPropertyChanged(Properties.RES.StatList);
            }
        }

        public DatasetSummaryCollection DatasetSummaries
        {
            get { return _datasetSummaries; }
        }

        protected override bool IsInitializing
        {
            get { return _isInitializing; }
        }

        /// <summary>
        /// Passes the refresh on to each statistic and to the dataset summaries after the base
        /// refresh.
        /// </summary>
        public override void RefreshLocalization()
        {
            base.RefreshLocalization();

            foreach (Statistic s in Statistics)
            {
                s.RefreshLocalization();
            }

            DatasetSummaries.RefreshLocalization();
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// AddColumn skipped sterilization data while initializing, so the data for every displayed
        /// sterilization statistic is added here. Statistic columns get their listeners in
        /// AddColumn, but dataset grid columns get theirs only here. Clearing the flag last makes
        /// later AddColumn calls add sterilization data themselves.
        /// </summary>
        private void FinalizeInit()
        {
            foreach (SterilizationStatistic s in Statistics.OfType<SterilizationStatistic>().Where(a => a.DisplayData))
            {
                SterilizationInfo.Add(new SterilizationData(Children, s));
            }

            foreach (DataGridColumn col in _window.DatasetGrid.Columns)
            {
                DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn))
                    .AddValueChanged(col, DatasetGridColumnPropertyChanged);

                DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn))
                    .AddValueChanged(col, DatasetGridColumnPropertyChanged);
            }

            _isInitializing = false;
        }

        /// <summary>
        /// Constructing the ObservableCollection from items raises no CollectionChanged, so the
        /// columns are added explicitly. The handler is attached before that, so later edits create
        /// and remove columns.
        /// </summary>
        private void SetDefaults(IEnumerable<Statistic> newItems)
        {
            _window = new StatisticsWindow() { DataContext = this };

            Statistics = new ObservableCollection<Statistic>(newItems);
            Statistics.CollectionChanged += Statistics_CollectionChanged;

            foreach (Statistic s in Statistics)
            {
                AddColumn(s);
            }
        }

        /// <summary>
        /// Runs after the deserialization constructor, completing the same setup that the normal
        /// constructors perform.
        /// </summary>
        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
            FinalizeInit();
        }

        /// <summary>
        /// The last StatGrid column is excluded because AddColumn always inserts before it, so
        /// saved index i maps to statistic column i. With three statistics the grid has four
        /// columns, and three widths and three indices are stored.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);

            Statistic[] tmpStats = Statistics.ToArray();

            int statColCount = _window.StatGrid.Columns.Count - 1,
                datasetColCount = _window.DatasetGrid.Columns.Count;

            int[] statWidths = new int[statColCount],
                statLocations = new int[statColCount],
                datasetWidths = new int[datasetColCount],
                datasetLocations = new int[datasetColCount];

            // An unshown window has no computed column widths. It is measured with unbounded width
            // and a height of 1500, and each column's width is set to 0, laid out, and then set to
            // star so that ActualWidth gets a real value.
            if (!_window.IsLoaded)
            {
                _window.Measure(new Size(Double.PositiveInfinity, 1500));

                for (int i = 0; i < statColCount; i++)
                {
                    _window.StatGrid.Columns[i].Width = 0;
                    _window.StatGrid.UpdateLayout();
                    _window.StatGrid.Columns[i].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }

                for (int i = 0; i < datasetColCount; i++)
                {
                    _window.DatasetGrid.Columns[i].Width = 0;
                    _window.DatasetGrid.UpdateLayout();
                    _window.DatasetGrid.Columns[i].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
            }

            //we cap these so that they won't error out if we have an empty stats collection
            for (int i = 0; i < statColCount; i++)
            {
                // ActualWidth is truncated to int; on restore it becomes a fixed pixel width
                // rather than star sizing.
                statWidths[i] = (int)_window.StatGrid.Columns[i].ActualWidth;
                statLocations[i] = _window.StatGrid.Columns[i].DisplayIndex;
            }

            for (int i = 0; i < datasetColCount; i++)
            {
                datasetWidths[i] = (int)_window.DatasetGrid.Columns[i].ActualWidth;
                datasetLocations[i] = _window.DatasetGrid.Columns[i].DisplayIndex;
            }

            //Save the values which will be used by the deserialization constructor
            info.AddValue(STATISTICS, tmpStats);
            info.AddValue(COL_WIDTHS, statWidths);
            info.AddValue(COL_LOCATIONS, statLocations);
            info.AddValue(DS_COL_WIDTHS, datasetWidths);
            info.AddValue(DS_COL_LOCATIONS, datasetLocations);
        }

        /// <summary>
        /// Added statistics get a column and a usage record, and removed ones lose their column; a
        /// Replace action supplies both lists. Any change marks the last user.
        /// </summary>
        private void Statistics_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Statistic s in e.NewItems)
                {
                    this.AddColumn(s);

                    // Track the statistic that is being used
                    StatisticsManager.UsageStats.AppendStatisticUse(s);
                }
            }
            if (e.OldItems != null)
            {
                foreach (Statistic s in e.OldItems)
                {
                    this.RemoveColumn(s);
                }
            }

            this.UpdateLastUser();
        }

        /// <summary>
        /// Each row receives the whole Statistics collection and a dataset view model clipped to
        /// the children's shared date range; rows are created for every view type.
        /// </summary>
        private void AddRow(ViewStateBase view)
        {
            ClippedDatasetVM datasetVM = new ClippedDatasetVM(view, Children.DateRangeVM);

            _statlist.Add(new StatisticsGridRow(Statistics, datasetVM));
        }

        /// <summary>
        /// A summary is added only for a dataset view whose Dataset has no summary yet, so
        /// duplicate views share one summary.
        /// </summary>
        private void AddDatasetSummary(ViewStateBase view)
        {
            DatasetViewState datasetViewState = view as DatasetViewState;
            if (datasetViewState != null && !DatasetSummaries.Any(a => a.Dataset  == datasetViewState.Dataset))
            {
                DatasetSummaryVM summaryVM = new DatasetSummaryVM(Children, datasetViewState, Children.DateRangeVM);
                _datasetSummaries.Add(summaryVM);
            }
        }

        /// <summary>
        /// Sterilization data is added here only after initialization, and only when DisplayData is
        /// true.
        /// </summary>
        private void AddColumn(Statistic s)
        {
            if (!IsInitializing)
            {
                SterilizationStatistic sterilizationStatistic = s as SterilizationStatistic;
                if (sterilizationStatistic != null)
                {
                    if (sterilizationStatistic.DisplayData)
                    {
                        SterilizationInfo.Add(new SterilizationData(Children, sterilizationStatistic));
                    }
                }
            }

            TaggableDataGridTextColumn col = new TaggableDataGridTextColumn()
            {
                Tag = s,
                IsReadOnly = true
            };

            CultureAwareBinding headerBinding = new CultureAwareBinding("Name") { Source = s };
            BindingOperations.SetBinding(col, DataGridColumn.HeaderProperty, headerBinding);

            // Cells bind to the row's Stats indexer keyed by UniqueName, showing Result and
            // sorting by Value; a statistic with UniqueName X binds Stats[X].Result.
            col.Binding = new CultureAwareBinding("Stats[" + s.UniqueName + "].Result");
            col.SortMemberPath = "Stats[" + s.UniqueName + "].Value";
            // The header style is taken from the statistics grid's resources using a key from
            // resources.
            col.HeaderStyle = _window.StatGrid.Resources[Properties.RES.HEADER_STYLE] as Style;

            // Inserting before the last column keeps the trailing column at the end; with two
            // columns, the new one goes to index 1, and an empty grid yields index 0.
            _window.StatGrid.Columns.Insert(Math.Max(_window.StatGrid.Columns.Count - 1, 0), col);
            DisplayIndices.Add(col);

            // Listen for changes to the track when columns are resized, moved, etc.
            DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn))
                .AddValueChanged(col, ColumnPropertyChanged);
            DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn))
                .AddValueChanged(col, ColumnPropertyChanged);

            // Existing rows gain the new statistic; rows created later get all statistics through
            // their constructor.
            foreach (StatisticsGridRow row in _statlist)
            {
                row.AddStatistic(s);
            }

            // Subscribed here and unsubscribed in RemoveColumn, so each statistic is handled while
            // it has a column.
            s.PropertyChanged += stat_PropertyChanged;
        }

        /// <summary>
        /// A DisplayData change on a sterilization statistic adds or removes its data; any property
        /// change marks the last user.
        /// </summary>
        private void stat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(Properties.RES.PROP_DISPLAY_DATA))
            {
                SterilizationStatistic sterilizationStatistic = sender as SterilizationStatistic;
                if (sterilizationStatistic != null)
                {
                    ProcessSterilizationStatDisplayChanged(sterilizationStatistic);
                }
            }

            UpdateLastUser();
        }

        private void ProcessSterilizationStatDisplayChanged(SterilizationStatistic stat)
        {
            if (stat.DisplayData)
            {
                SterilizationInfo.Add(new SterilizationData(Children, stat));
            }
            else
            {
                RemoveSterilizationData(stat);
            }
        }

        /// <summary>
        /// Only the first matching entry is disposed and removed.
        /// </summary>
        private void RemoveSterilizationData(SterilizationStatistic stat)
        {
            SterilizationData dataToRemove = SterilizationInfo.FirstOrDefault(a => a.Statistic == stat);
            if (dataToRemove != null)
            {
                dataToRemove.Dispose();
                SterilizationInfo.Remove(dataToRemove);
            }
        }

        /// <summary>
        /// Only changes made while the grid is loaded count, so layout work during construction or
        /// the serialization measure pass does not mark the last user.
        /// </summary>
        private void DatasetGridColumnPropertyChanged(object sender, EventArgs e)
        {
            if (_window.DatasetGrid.IsLoaded)
            {
                UpdateLastUser();
            }
        }

        /// <summary>
        /// Same loaded-only rule as the dataset grid handler, applied to statistic columns.
        /// </summary>
        private void ColumnPropertyChanged(object sender, EventArgs e)
        {
            if (_window.StatGrid.IsLoaded)
            {
                UpdateLastUser();
            }
        }

        /// <summary>
        /// Reverses AddColumn: drops the sterilization data, the property handler, the tagged
        /// column and its listeners, and the statistic's entry in each row.
        /// </summary>
        private void RemoveColumn(Statistic s)
        {
            SterilizationStatistic sterilizationStatistic = s as SterilizationStatistic;
            if (sterilizationStatistic != null)
            {
                RemoveSterilizationData(sterilizationStatistic);
            }
            s.PropertyChanged -= stat_PropertyChanged;

            TaggableDataGridTextColumn toRemove = DisplayIndices.FirstOrDefault(a => a.Tag == s);

            _window.StatGrid.Columns.Remove(toRemove);
            DisplayIndices.Remove(toRemove);

            // Detach the DataGridColumn property changed events
            DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn))
                .RemoveValueChanged(toRemove, ColumnPropertyChanged);
            DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn))
                .RemoveValueChanged(toRemove, ColumnPropertyChanged);

            foreach (StatisticsGridRow row in _statlist)
            {
                // Row values are keyed by UniqueName, the same key the column bindings use.
                row.Stats.Remove(s.UniqueName);
            }
        }

        /// <summary>
        /// A summary is removed only when no other child dataset view still refers to the same
        /// Dataset, mirroring the sharing in AddDatasetSummary.
        /// </summary>
        private void RemoveDatasetSummary(ViewStateBase view)
        {
            DatasetViewState datasetViewState = view as DatasetViewState;
            if (datasetViewState != null)
            {
                if (Children.OfType<DatasetViewState>().Count(a => a != datasetViewState && a.Dataset == datasetViewState.Dataset) == 0)
                {
                    DatasetSummaryVM summaryToRemove = DatasetSummaries.FirstOrDefault(a => a.Dataset == datasetViewState.Dataset);
                    if (summaryToRemove != null)
                    {
                        _datasetSummaries.Remove(summaryToRemove);
                    }
                }
            }
        }

        private void RemoveRow(ViewStateBase view)
        {
            // Rows are matched by their view state, and the match is disposed before removal.
            StatisticsGridRow rowToRemove = _statlist.FirstOrDefault(a => a.View.ViewState == view);
            if (rowToRemove != null)
            {
                rowToRemove.Dispose();
                _statlist.Remove(rowToRemove);
            }
        }

        /// <summary>
        /// The base runs first; then each added view gets a row and, if it shows a distinct
        /// dataset, a summary.
        /// </summary>
        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            base.ViewStateAdded(addedViews);

            foreach (ViewStateBase view in addedViews)
            {
                AddRow(view);
                AddDatasetSummary(view);
            }
            
        }

        /// <summary>
        /// The base runs first; then each removed view loses its row and, if no other view uses its
        /// dataset, the summary.
        /// </summary>
        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            base.ViewStateRemoved(removedViews);

            foreach (ViewStateBase view in removedViews)
            {
                RemoveRow(view);
                RemoveDatasetSummary(view);
            }
        }

        public override object Content
        {
            get { return _window; }
        }

        /// <summary>
        /// Each statistic is removed through the collection so that CollectionChanged runs
        /// RemoveColumn and detaches its handlers; the array copy avoids changing the collection
        /// while enumerating it. The dataset grid listeners added in FinalizeInit are then
        /// detached.
        /// </summary>
        public override void Dispose()
        {
            foreach (Statistic s in Statistics.ToArray())
            {
                this.Statistics.Remove(s);
            }

            foreach (DataGridColumn col in _window.DatasetGrid.Columns)
            {
                // Detach the DataGridColumn property changed events
                DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn))
                    .RemoveValueChanged(col, DatasetGridColumnPropertyChanged);
                DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn))
                    .RemoveValueChanged(col, DatasetGridColumnPropertyChanged);
            }

            base.Dispose();
        }

        #endregion // Methods

        #endregion // Contract Impl
    }
}
