/*
 * Builds a graph report around a chart plotter that it exposes as the report's content, holding
 * the channel providers, annotations, value lines and time markers. Every constructor first runs
 * SetDefaults, which creates the chart, wires collection and chart events, and binds the
 * viewport's visible rectangle two-way to View. The dataset and base-report constructors then fill
 * the children, set doZoom when children exist, and call FinalizeInit to hook unit changes. The
 * deserialization constructor reads saved entries into temporary fields for later restoration,
 * while _isInitializing stays true during setup and is exposed through IsInitializing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using VelleNix;
using VelleNix.Units;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using ObdaLio;
using LORRIRIA.Helper_Classes;
using static LORRIRIA.Helpers;
using LORRIRIA.Properties;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid.Models;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.Graph
{
	/// <summary>
	/// Provides the behavior for the MTGraph object,
	/// a class that holds all the pertaining information about the MTGraph report.
	/// </summary>
    [Serializable()]
    public partial class MTGraph : MTReport
	{
		#region Fields
		//serializable
		#region ViewModels
		private DataGraphProviderViewModel _aggregator;
		#endregion

		#region Private
		private Brush _BackgroundBrush;
		/// <summary>
		/// Bound in SetDefaults as the plotter's context menu, so replacing this collection through
		/// the property changes the menu.
		/// </summary>
		private ObjectCollection _GraphCommands = new ObjectCollection();
		private ObjectCollection _HorizontalAxisCommands = new ObjectCollection();
		private ObservableCollection<DataGraphProvider> _providers;
		private ObservableCollection<GraphAnnotation> _annotations;
		private int _selectedIndex;
		private eMouseFunction _mouseFunction;
		/// <summary>
		/// Mirrors the chart viewport's visible rectangle through the two-way binding set up in
		/// SetDefaults.
		/// </summary>
		private DataRect _View;
		//non-serializable
		private MTNumericTicksProvider _ticksProvider = new MTNumericTicksProvider();
		private bool isVerticalLocked;
		private bool isHorizontalAutoscrolling;
		#endregion

		#region Temporary
		/// <summary>
		/// Filled by the deserialization constructor from the "providers" entry; it stays an empty
		/// collection when that entry is absent.
		/// </summary>
		private IList<DataGraphProvider> _tempDeserializationProviders = new ObservableCollection<DataGraphProvider>();
        /// <summary>
        /// Filled from the "valueLines" entry during deserialization; it starts as an empty array
        /// so a missing entry never leaves it null.
        /// </summary>
        private ValueLine[] _tempLines = new ValueLine[0];
		#endregion

		#region Other
		private readonly ObservableCollection<ValueLine> _valueLines = new ObservableCollection<ValueLine>();
        private readonly List<TimeMarkerLine> _timeLines = new List<TimeMarkerLine>();
        private GraphDatasetNormaliser _normaliser;
        private ChartPlotter _chart;
        private bool _chartLoaded = false;
        private CursorCoordinateGraph _cursor;
		private DataGraphProvider _cursorGraph;
        /// <summary>
        /// Stays true until the default, dataset and base-report constructors finish FinalizeInit,
        /// and it is reported through the IsInitializing override.
        /// </summary>
        private bool _isInitializing = true;
        private List<AxisInfo> axes = new List<AxisInfo>();
        private AxisPlacement lastPlacement = AxisPlacement.Right;
        private List<int> leftNums = new List<int>();
        /// <summary>
        /// Saved axis placements read from the "axesLocations" entry; null when the entry is
        /// missing.
        /// </summary>
        private List<Tuple<AxisPlacement, int>> tempPlaces;
        private List<int> rightNums = new List<int>();
        private Rect _tempViewportWindow;
        /// <summary>
        /// Records whether the deserialized report was locked before the constructor unlocked it.
        /// </summary>
        private bool _tempWasLocked = false;
        private TimeSpan? _graphTimeZoneOffset;
		private IEnumerable<Rect> _tempPlotterViews;
        private List<GraphAnnotationViewModel> annotationVMs;
        private ObservableCollection<CommandViewModel> _valueLineCommands;
		private ObservableCollection<CommandViewModel> _timeMarkerCollectionCommands;
		/// <summary>
		/// Set when construction produced at least one child; the full-parameter constructor clears
		/// it again after applying explicit scales.
		/// </summary>
		private bool doZoom = false;
		private bool _smallHeight;
		private double _hysteresisHeight;
		#endregion
		#endregion

		#region Constructors
		internal MTGraph()
		{
			InitializeDefaultGraph();
			FinalizeInit();
			_isInitializing = false;
		}

		#region Deserialization

		// protected constructor - needed because this object is serializable
		protected MTGraph(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{
            // The lock state is captured before Unlock so it survives the call; unlocking matters
            // because the View setter ignores changes while locked and editable, and SetDefaults
            // assigns View.
            _tempWasLocked = IsLocked;
            if (_tempWasLocked)
            {
                Unlock();//don't worry about updating that they are unlocked, this object is being deserialized
            }
			// This must run before the entry loop, since the "BackgroundBrush" case writes to the
			// chart's central grid and the annotation restore below needs the Annotations
			// collection.
			SetDefaults();

			// The Persistence state means loading from storage, and any other state is logged as a
			// clone.
			if (ctxt.State == StreamingContextStates.Persistence)
			{
				DebugOut.WriteLine(DebugLevel.High, "Deserializing");
			}
			else
			{
				DebugOut.WriteLine(DebugLevel.High, "Cloning");
			}

			GraphAnnotation[] tempAnnotationRestore = null;
			// Walking the entries rather than requesting each name lets absent entries be skipped,
			// leaving their defaults; unknown names fall through the switch.
			foreach (SerializationEntry entry in info)
			{
				switch (entry.Name)
				{
					case "Annotations":
						tempAnnotationRestore =
							(GraphAnnotation[])info.GetValue("Annotations", typeof(GraphAnnotation[]));
						break;
					case "BackgroundBrush":
						// The colour is stored as one packed Int32 and turned back into a colour
						// by ColorHelper.FromRgba32.
						Int32 argb = info.GetInt32("BackgroundBrush");
						BackgroundBrush = new SolidColorBrush(ColorHelper.FromRgba32(argb));
						break;
					case "TimeZoneOffset":
						_graphTimeZoneOffset = (TimeSpan)info.GetValue(entry.Name, typeof(TimeSpan));
						break;
					case "axesLocations":
						this.tempPlaces = (List<Tuple<AxisPlacement, int>>)
							info.GetValue("axesLocations", typeof(List<Tuple<AxisPlacement, int>>));
						break;
					case "providers":
						_tempDeserializationProviders =
							(IList<DataGraphProvider>)info.GetValue("providers", typeof(IList<DataGraphProvider>));
						break;
					case "plotterViewport":
						_tempViewportWindow = (Rect)info.GetValue("plotterViewport", typeof(Rect));
						break;
					case "plotterViews":
						_tempPlotterViews = (IEnumerable<Rect>)info.GetValue("plotterViews", typeof(IEnumerable<Rect>));
						break;
					case "valueLines":
						_tempLines = (ValueLine[])info.GetValue("valueLines", typeof(ValueLine[]));
						break;
				}
			}

			// Annotations are added one at a time, so the CollectionChanged handler wired in
			// SetDefaults sees each one.
			if (tempAnnotationRestore != null)
			{
				foreach (GraphAnnotation anno in tempAnnotationRestore)
					Annotations.Add(anno);
			}

			tempAnnotationRestore = null;
		}

		#endregion

        internal MTGraph(Dataset dataset)
        {
            InitializeDefaultGraph();

            AddDataset(dataset);

			// doZoom is requested only when adding the dataset produced children.
			if (Children != null)
			{
				if (Children.Count > 0)
				{
					doZoom = true;
				}
			}

			FinalizeInit();
            _isInitializing = false;
        }

		public MTGraph(MTReport baseReport)
		{
			InitializeDefaultGraph();

			if (baseReport != null)
			{
				// Takes the base report's children, cooling flags, time markers and read-only
				// state; a null base report leaves the defaults.
				Children = baseReport.Children;
				CoolingFlags = baseReport.CoolingFlags;
				TimeMarkerCollections = baseReport.TimeMarkerCollections;
				IsReadOnly = baseReport.IsReadOnly;
			}

			if (Children != null && Children.Count > 0)
			{
				doZoom = true;
			}

			FinalizeInit();

			// A read-only report is left with no pending changes after construction.
			if (IsReadOnly)
			{
				Modified = false;
			}

			_isInitializing = false;
		}

        /// <summary>
        /// The per-channel lists are indexed by provider position, so each must hold at least
        /// Providers.Count entries or the List indexer throws ArgumentOutOfRangeException;
        /// coolingFlags must be non-null because its Flags are read.
        /// </summary>
        internal MTGraph(Dataset dataset, string title, Color? chartColor, DateTime? chartStartTime, DateTime? chartEndTime, 
            List<bool> channelVisibilities, List<double> channelMinScaleValues, List<double> channelMaxScaleValues,
            List<Color> channelColors, List<int> channelLineThicknesses, List<Unit> channelUnits, 
            CoolingFlagCollection coolingFlags, string createdByUsername, string ownerUsername,
			DateTime creationDate, Signature signature)
			: this(dataset)
        {
			// A blank or whitespace title keeps the default title set by InitializeDefaultGraph.
			if (!string.IsNullOrWhiteSpace(title))
			{
				Title = title;
			}
            if (chartColor != null)
            {
                BackgroundBrush = new SolidColorBrush(chartColor.Value);
            }
            // The horizontal scale changes only when both start and end times are given.
            if (chartStartTime != null && chartEndTime != null)
            {
                ChangeHorizontalScale(chartStartTime.Value, chartEndTime.Value);
            }
			CreatedDate = creationDate;
			CreationUser = createdByUsername;
			LastModifiedUser = ownerUsername;
            for (int i = 0; i < Providers.Count; i++)
            {
                DataGraphProvider gp = Providers[i];
                gp.Visible = channelVisibilities[i];
                gp.LineColor = channelColors[i];
                gp.LineThickness = channelLineThicknesses[i];
                gp.View.Unit = channelUnits[i];
                gp.UpdateGainOffset();
                gp.View.IsSelected = true;//so we know what is selected below
                ChangeVerticalScale(gp.View.ViewBaseUnit.Type, gp.View.Unit, channelMinScaleValues[i], channelMaxScaleValues[i]);
                // Selection is cleared before the next channel, so only the channel being scaled
                // is flagged at any time.
                gp.View.IsSelected = false;
            }
            // With no providers this is null, which the SelectedGraph setter treats as deselection
            // and falls back to the first visible provider.
            SelectedGraph = Providers.FirstOrDefault();
			// Flags replace the current ones only when the collection is non-empty; then they are
			// recalculated.
			if (coolingFlags.Flags.Count > 0)
			{
				CoolingFlags = coolingFlags;
				RecalculateCoolingFlags(true);
			}
			if (signature != null)
			{
				SignedUser = signature;
				IsSigned = true;
				LastModifiedUser = signature.UserName;
				ModifiedDate = signature.SignTime;
			}
			else
			{
				// Without a signature the modified date is the later of creation and dataset end;
				// for example, creation at 10:00 with data ending at 12:00 gives 12:00, stamped as
				// local time.
				ModifiedDate = new DateTime(Math.Max(creationDate.Ticks, dataset.EndTime.Ticks), DateTimeKind.Local);
			}
			// The report ends read-only and unmodified, and the doZoom flag set by the chained
			// dataset constructor is cleared.
			IsReadOnly = true;
			Modified = false;
			doZoom = false;
		}

		#endregion

		#region Properties
		/// <summary>
		/// The view model is created on first access and reused afterwards.
		/// </summary>
		public DataGraphProviderViewModel DGVAggregator
		{
			get
			{
				if (_aggregator == null)
				{
					_aggregator = new DataGraphProviderViewModel(this);
				}

				return _aggregator;
			}
		}

        public override object Content
        {
            get { return _chart; }
        }

        public Brush BackgroundBrush
        {
            get { return _BackgroundBrush; }
            set
            {
                // The comparison is by reference, so reassigning the same brush does nothing; the
                // setter writes to _chart, which therefore must already exist.
                if (value == _BackgroundBrush) return;
                _BackgroundBrush = value;
                _chart.CentralGrid.Background = _BackgroundBrush;
                OnPropertyChanged("BackgroundBrush");
                UpdateLastUser();
            }
        }

        public ObservableCollection<DataGraphProvider> Providers
        {
            get { return _providers; }
            set { _providers = value; }
        }

        public ObservableCollection<GraphAnnotation> Annotations
        {
            get { return _annotations; }
            set { _annotations = value; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            private set { _selectedIndex = value; }
        }

        public DataGraphProvider SelectedGraph
        {
            get { return _cursorGraph; }
            set
            {
                // For null, the cursor and every child view state are deselected, and then the
                // first visible provider is picked; this can still be null when none is visible.
                // Both paths run UpdateSelectedGraph and raise the change.
                if (_cursorGraph != value)
                {
                    if (value == null)
                    {
                        _cursorGraph = null;
                        _cursor.DeSelect();
                        foreach (ViewStateBase vs in this.Children)
                        {
                            vs.IsSelected = false;
                        }
                        _cursorGraph = Providers.FirstOrDefault(a => a.Visible);
                        UpdateSelectedGraph();
                        OnPropertyChanged("SelectedGraph");
                        return;
                    }
                    _cursorGraph = value;
                    _cursorGraph.View.IsSelected = true;
                    UpdateSelectedGraph();
                    OnPropertyChanged("SelectedGraph");
                }
            }
        }

        public eMouseFunction MouseFunction
        {
            get { return _mouseFunction; }
            set
            {
                // A new function is also pushed to the chart's mouse navigation so the two stay in
                // step.
                if (value != _mouseFunction)
                {
                    _mouseFunction = value;
                    _chart.MouseNavigation.MouseFunction = _mouseFunction;
                    OnPropertyChanged("MouseFunction");
                }
            }
        }

        public DataRect View
        {
            get { return _View; }
            set
            {
                // The change is ignored when it is equal or when the report is locked but
                // editable; read-only reports accept view changes but do not update the last user.
                if (value == _View || (IsLocked && !IsReadOnly)) return;
                _View = value;
                OnPropertyChanged("View");
				if (!IsReadOnly)
				{
					UpdateLastUser();
				}
			}
        }

        public ObjectCollection GraphCommands
        {
            get { return _GraphCommands; }
            set
            {
                if (value == _GraphCommands) return;
                _GraphCommands = value;
                OnPropertyChanged("GraphCommands");
            }
        }

		public ObjectCollection HorizontalAxisCommands
		{
			get { return _HorizontalAxisCommands; }
			set
			{
				if (value == _HorizontalAxisCommands) return;
				_HorizontalAxisCommands = value;
				OnPropertyChanged("HorizontalAxisCommands");
			}
		}

		public override ReportType Type
		{
			get { return ReportType.Graph; }
		}

        /// <summary>
        /// Determines if all channels are locked
        /// </summary>
        public Boolean IsVerticalLocked
        {
            get { return isVerticalLocked; }
            private set
            {
                if (isVerticalLocked != value)
                {
                    isVerticalLocked = value;
                    OnPropertyChanged("IsVerticalLocked");
                }
            }
        }
        /// <summary>
        /// Determines if we are currently autoscrolling to the newest data.
        /// </summary>
        public bool IsHorizontalAutoscrolling
        {
            get { return isHorizontalAutoscrolling; }
            private set
            {
                if (isHorizontalAutoscrolling != value)
                {
                    isHorizontalAutoscrolling = value;
                    OnPropertyChanged("IsHorizontalAutoscrolling");
                }
            }
        }

        public IEnumerable<AxisInfo> Axes
        {
            get { return axes; }
        }

		public ObservableCollection<ValueLine> ValueLines
		{
			get { return _valueLines; }
		}
		#endregion

		#region Internal Properties
		internal GraphDatasetNormaliser Normaliser
        {
            get { return _normaliser; }
        }

        public ChartPlotter Chart
        {
            get { return _chart; }
        }
		protected override bool IsInitializing
		{
			get { return _isInitializing; }
		}
        #endregion

		#region Helper Methods
		private void InitializeDefaultGraph()
        {
            SetDefaults();
            // The default title comes from resources only when UserDefaultTitle is set.
            if (UserDefaultTitle)
            {
                _title = LORRIRIA.Properties.Resources.UntitledGraph;
            }
        }

        private void FinalizeInit()
        {
			// This runs after the children are in place, so the subscription follows the final
			// UnitView.
			Children.UnitView.PropertyChanged += UnitView_PropertyChanged;
        }

        private void SetDefaults()
        {
            //Initialize these things for a new graph
            Providers = new ObservableCollection<DataGraphProvider>();
            Annotations = new ObservableCollection<GraphAnnotation>();
            Annotations.CollectionChanged += Annotations_CollectionChanged;
			annotationVMs = new List<GraphAnnotationViewModel>();
            _valueLines.CollectionChanged += ValueLines_CollectionChanged;
            TimeMarkerCollections.CollectionChanged += TimeMarkerCollections_CollectionChanged;

            _normaliser = new GraphDatasetNormaliser(this);
            _normaliser.Changed += _normaliser_Changed;

            _chart = new ChartPlotter();
            _chart.Loaded += _chart_Loaded;
            _cursor = _chart.MouseCursor;
            _cursor.Foreground = System.Windows.Media.Brushes.Black;

            //Set up the X axis
            HorizontalAxis titledAxis = (HorizontalAxis)_chart.MainHorizontalAxis;
            titledAxis.Foreground = System.Windows.Media.Brushes.Black;

			// Each horizontal tick label is centred under its tick.
			titledAxis.LabelProvider.CustomView = (a, b) => { (b as TextBlock).TextAlignment = TextAlignment.Center; };

            UpdateTimeBase();

            // The axis background is fixed, and the plot background comes from the GridBG setting
            // using only its red, green and blue parts.
            SetAxisBackground(Color.FromRgb(208, 217, 231));
            System.Drawing.Color gridBg = Settings.Default.GridBG;
            BackgroundBrush = new SolidColorBrush(Color.FromRgb(gridBg.R, gridBg.G, gridBg.B));

            Chart.MouseNavigation.PropertyChanged += MouseNavigation_PropertyChanged;
            MouseFunction = eMouseFunction.CursorCoordinate;

            _chart.SizeChanged += chart_SizeChanged;

            // Restrictions on the viewport's largest and smallest size are added.
            _chart.Viewport.Constraints.Add(new MaxSizeRestrictionMT());
            _chart.Viewport.Constraints.Add(new MinimalSizeXRestriction());

            //DateRange
            VerticalRange vr = new VerticalRange(Children.DateRangeVM);
            // A ZIndex of 60 draws the date range above chart children with lower values.
            Panel.SetZIndex(vr, 60);
            _chart.Children.Add(vr);

            _chart.Children.Add(new AxisCursorGraph() { ShowHorizontalLine = true, ShowVerticalLine = true });

			// An empty graph starts on a view from now covering one hour in ticks (36,000,000,000)
			// along x, and 0 to 1 vertically, with no cursor selection.
			if (Children == null || Children.Count == 0)
			{
				_chart.Viewport.Visible = new Rect(DateTime.Now.Ticks, 0, new TimeSpan(1, 0, 0).Ticks, 1);
				Chart.MouseCursor.DeSelect();
			}

			// View is seeded from the viewport before the two-way binding is set, so both sides
			// start equal.
			View = _chart.Viewport.Visible;
            Binding viewBinding = new CultureAwareBinding("View")
            {
                Source = this,
                Mode = BindingMode.TwoWay
            };
            _chart.Viewport.SetBinding(Viewport2D.VisibleProperty, viewBinding);

            InitializeCommands();

            // The context menu binds to GraphCommands on this report, so the commands built by
            // InitializeCommands appear in it.
            _chart.MouseNavigation.SetBinding(DefaultContextMenu.PlotterContextMenuProperty,
                new CultureAwareBinding("GraphCommands")
                {
                    Source = this
                });

		}
		#endregion
	}
}
