using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Text;
using System.Text.RegularExpressions;
using VelleNix.Units;

using VelleNix;
using LORRIRIA.Database;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Security;
using LORRIRIA.Undo;
using MTCommon.Extensions;
using ActiproSoftware.Windows.Controls.Ribbon;
using Microsoft.Win32;
using Dataset = VelleNix.Dataset;
using DatasetViewState = LORRIRIA.Reports.DSViewStates.DatasetViewState;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Base report type.
    /// </summary>
    [Serializable]
    public abstract class MTReport : ObservableChildrenBase, IHaveDatabaseKey, IAcceptDragPreviews, ISerializable, IReportModifications
    {
        #region Private Fields

        private bool _isReadOnly = false;
        private CoolingFlagCollection _coolingFlags;
        private ObservableCollection<TimeMarkerCollection> _timeMarkerCollections;
        private bool SetReportTitle;

        #endregion

        #region Constructors

        /// <summary>This is used to determine how to convert old serialization information into new.</summary>
        private const int CURRENT_DESERIALIZATION_VERSION = 9;

        private int _deserializationVersion;

        /// <summary>Creates a report titled by the user's naming preference.</summary>
        protected MTReport() : this(true) { }

        /// <summary>Creates the report.</summary>
        private MTReport(bool generateTitle)
        {
            Children = new DataViewChildrenCollection();
            TimeMarkerCollections = new ObservableCollection<TimeMarkerCollection>();
            CreatedDate = DateTime.Now;
            ModifiedDate = DateTime.Now;
            CreationUser = LORRIRIA.Security.Secure.CurrentUserName;
            LastModifiedUser = CreationUser;
            _comment = string.Empty;
            _title = generateTitle ? GetDefaultTitle() : Resources.UntitledReport;
            _modified = true;
        }

        /// <summary>
        /// Deserializing constructor.  This gets called instead of the default constructor
        /// when the object is being deserialized.
        /// </summary>
        /// <param name="info">Information</param>
        /// <param name="ctxt">Stream context</param>
        protected MTReport(SerializationInfo info, StreamingContext ctxt)
            : this(false)
        {
            // Determine the state, if it's Persistence (used in Remoting) then it's a different case.
            if (ctxt.State == StreamingContextStates.Persistence)
            {
                DebugOut.WriteLine("MTReport", "Enter MTERport(), state == Persistence, succeeded");
            }
            else // If it's not Persistance then it's some other case
            {
                DebugOut.WriteLine("MTReport", "Enter MTReport(), Another case!, ");
            }

            // Default to version 0, which is the first version
            DeserializationVersion = 0;

            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "deserializationVersion":
                        DeserializationVersion = info.GetInt32("deserializationVersion");
                        break;
                    case "comment":
                        _comment = info.GetString("comment");
                        break;
                    case "createdDate":
                        CreatedDate = info.GetDateTime("createdDate").ToLocalTime();
                        break;
                    case "modifiedDate":
                        ModifiedDate = info.GetDateTime("modifiedDate").ToLocalTime();
                        break;
                    case "creationUser":
                        CreationUser = info.GetString("creationUser");
                        break;
                    case "lastModifiedUser":
                        LastModifiedUser = info.GetString("lastModifiedUser");
                        break;
                    case "title":
                        _title = info.GetString("title");
                        SetReportTitle = false;
                        break;
                    case "children":
                        _deserializationTempChildren = (ctxt.Context as ISerializerDestination).FetchChildrenCollection(info.GetInt64("children"));
                        break;
                    case "Sign":
                        _SignedUser = info.GetValue("Sign", typeof(Signature)) as Signature;
                        break;
                    case "PassHash":
                        _passHash = info.GetString("PassHash");
                        break;
                    case "CoolingFlags":
                        _coolingFlags = (CoolingFlagCollection)info.GetValue("CoolingFlags", typeof(CoolingFlagCollection));
                        break;
                    case "TimeMarkers":
                        _tempMarkers = (TimeMarkerCollection[])info.GetValue("TimeMarkers", typeof(TimeMarkerCollection[]));
                        break;
                }
            }

            if (_SignedUser != null)
            {
                IsSigned = true;
            }
        }

        #endregion

        #region Library Properties

        /// <summary>Gets a value that determines if modifications to this report are allowed.</summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            protected set { _isReadOnly = value; }
        }

        /// <summary>Gets the count of the distinct devices present in this report.</summary>
        public int DeviceCount
        {
            get
            {
                return Children.Datasets.DistinctBy(d => d.Device.SerialNumber).Count();
            }
        }

        /// <summary>Gets the total count of the number of data points in all the contained dataset views.</summary>
        public int Datapoints
        {
            get
            {
                return Children.Sum(a => a.Values.Count);
            }
        }

        /// <summary>Gets the time this report starts</summary>
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            private set
            {
                if (_startTime == value)
                {
                    return;
                }
                _startTime = value;
                OnPropertyChanged("StartTime");
            }
        }
        private DateTime _startTime = DateTime.MinValue;

        /// <summary>Gets the time this report ends at.</summary>
        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            private set
            {
                if (_endTime == value)
                {
                    return;
                }
                _endTime = value;
                OnPropertyChanged("EndTime");
            }
        }
        private DateTime _endTime = DateTime.MinValue;

        #region Cooling flags

        /// <summary>Gets or sets the cooling flags of these reports state.</summary>
        public CoolingFlagCollection CoolingFlags
        {
            get { return _coolingFlags; }
            set
            {
                if (_coolingFlags == value)
                {
                    return;
                }
                _coolingFlags = value;
                OnPropertyChanged("CoolingFlags");
                UpdateLastUser();
            }
        }

        #endregion

        #region Time Markers

        /// <summary>Gets the time markers in this report.</summary>
        public ObservableCollection<TimeMarkerCollection> TimeMarkerCollections
        {
            get { return _timeMarkerCollections; }
            set
            {
                if (_timeMarkerCollections == value)
                {
                    return;
                }
                if (_timeMarkerCollections != null)
                {
                    _timeMarkerCollections.CollectionChanged -= TimeMarkerCollections_CollectionChanged;
                    ProcessRemovedTimeMarkerCollections(TimeMarkerCollections);
                }
                _timeMarkerCollections = value;
                if (_timeMarkerCollections != null)
                {
                    _timeMarkerCollections.CollectionChanged += TimeMarkerCollections_CollectionChanged;
                    ProcessNewTimeMarkerCollections(TimeMarkerCollections);
                }
            }
        }

        #endregion

        #endregion

        #region Serialization Helpers

        /// <summary>Gets or sets the current deserialization version of this report.</summary>
        protected int DeserializationVersion
        {
            get { return _deserializationVersion; }
            private set { _deserializationVersion = value; }
        }

        #endregion

        #region IHaveDatabaseKey Members

        /// <summary>The database ID of a report.</summary>
        public long DatabaseKey
        {
            get { return _databaseKey; }
            set { _databaseKey = value; }
        }
        private long _databaseKey;

        #endregion

        #region Report Properties

        /// <summary>
        /// Gets a value that determines if this report has been modified since it last was saved.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (value != _modified)
                {
                    _modified = value;
                    OnPropertyChanged("Modified");
                }
            }
        }
        private bool _modified;

        /// <summary>Gets the Undo model for this report.</summary>
        public UndoReportViewModel UndoViewModel { get { return _undoModel ?? (_undoModel = new UndoReportViewModel(this)); } }
        private UndoReportViewModel _undoModel;

        /// <summary>
        /// Gets a value that determines the user that created this report.
        /// </summary>
        public string CreationUser
        {
            get { return _creationUser; }
            protected set { _creationUser = value; }
        }
        private string _creationUser;

        /// <summary>
        /// Gets a value that determines the user that last modified this report.
        /// </summary>
        public string LastModifiedUser
        {
            get { return _lastModifiedUser; }
            protected set
            {
                _lastModifiedUser = value;
                OnPropertyChanged("LastModifiedUser");
            }
        }
        private string _lastModifiedUser;

        /// <summary>Gets a value that determines when this report was created.</summary>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            protected set { _createdDate = value; }
        }
        private DateTime _createdDate;

        /// <summary>Gets a value determining when this report was last modified.</summary>
        public DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            protected set
            {
                _modifiedDate = value;
                OnPropertyChanged("ModifiedDate");
            }
        }
        private DateTime _modifiedDate;

        #endregion

        #region Bindable props

        /// <summary>Gets or sets the comment on this report.</summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged("Comment");
                    UpdateLastUser();
                }
            }
        }
        private string _comment;

        /// <summary>Gets or sets the signed user if this report was signed.</summary>
        public Signature SignedUser
        {
            get { return _SignedUser; }
            set
            {
                if (value == _SignedUser)
                    return;
                _SignedUser = value;
                OnPropertyChanged("SignedUser");
            }
        }
        private Signature _SignedUser;

        /// <summary>Flag to determine if this report is currently signed.</summary>
        public bool IsSigned
        {
            get { return _IsSigned; }
            set
            {
                if (value == _IsSigned)
                    return;

                _IsSigned = value;
                OnPropertyChanged("IsSigned");
            }
        }
        private bool _IsSigned = false;

        /// <summary>This property will be true if the report was in the signed state at some point.</summary>
        public bool WasSigned
        {
            get { return _WasSigned; }
            set
            {
                if (value == _WasSigned)
                    return;

                _WasSigned = value;
                OnPropertyChanged("WasSigned");
            }
        }
        private bool _WasSigned = false;

        /// <summary>Gets a flag that determines if this report is currently locked.</summary>
        public bool IsLocked
        {
            get
            {
                if (SignedUser != null)
                {
                    return SignedUser.IsLocked;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the title of this report.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value && !string.IsNullOrWhiteSpace(value))
                {
                    if (value.Length > MAX_TITLE_LENGTH)
                    {
                        value = value.Substring(0, MAX_TITLE_LENGTH);
                    }
                    _title = value;
                    OnPropertyChanged("Title");
                    UpdateLastUser();
                }
            }
        }
        private const int MAX_TITLE_LENGTH = int.MaxValue;
        /// <summary>Backing field, do not access.</summary>
        protected string _title;

        /// <summary>
        /// Gets the content of this report.
        /// </summary>
        public abstract object Content { get; }

        /// <summary>Gets the type of this report.</summary>
        public virtual ReportType Type { get { return ReportType.Report; } }

        #endregion

        #region Initialization and Disposal

        /// <summary>Determines if the report is currently reconstructing itself from a saved state or not.</summary>
        protected virtual bool IsInitializing
        {
            get
            {
                return isInitializing;
            }
        }
        private bool isInitializing = false;

        /// <summary>Determines if this was disposed.</summary>
        protected bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }
        private bool _isDisposed = false;

        /// <summary>
        /// Called when the children of this object has a property changed.
        /// </summary>
        /// <param name="sender">The origin of the change.</param>
        /// <param name="e">Event data.</param>
        protected override void OnChildrenPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsInitializing)
            {
                UpdateLastUser();
            }
        }

        #endregion

        /// <summary>
        /// Gets a flag that determines if the user has speficied they would like report titles to be default.
        /// </summary>
        protected bool UserDefaultTitle
        {
            get { return (GraphNamingMethod)Settings.Default.GraphTitleNamingMethod == GraphNamingMethod.None; }
        }

        /// <summary>
        /// Gets the default title specified by the users preferences for this report.
        /// </summary>
        /// <returns>Default title.</returns>
        protected string GetDefaultTitle()
        {
            switch ((GraphNamingMethod)Settings.Default.GraphTitleNamingMethod)
            {
                case GraphNamingMethod.Prompt:
                    var prompt = new InputDialog(string.Empty, Resources.ChooseAReportTitle, Resources.UntitledReport);
                    return (prompt.ShowDialog() ?? false) ? prompt.Input : Resources.UntitledReport;
                case GraphNamingMethod.Automatic:
                    if (Settings.Default.GraphNamingInclude > 0)
                    {
                        SetReportTitle = true;
                    }
                    return Resources.UntitledReport;
                case GraphNamingMethod.None:
                default:
                    return Resources.UntitledReport;
            }
        }

        #region Serialization methods

        /// <summary>After deserialized, the news collections are created.</summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            isInitializing = true;
            Children = _deserializationTempChildren as DataViewChildrenCollection;
            _deserializationTempChildren = null;

            if (_tempMarkers != null)
            {
                TimeMarkerCollections = new ObservableCollection<TimeMarkerCollection>(_tempMarkers);
                _tempMarkers = null;
            }

            Modified = false;
            isInitializing = false;
        }

        /// <summary>After serialization</summary>
        /// <param name="context">Context</param>
        [OnSerialized]
        private void OnSerialized(StreamingContext context)
        {
            Modified = false;
        }

        #endregion

        #region MTReport Additions

        /// <summary>Called when new views are added.</summary>
        /// <param name="addedViews">Added views.</param>
        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            if (SetReportTitle)
            {
                var sb = new StringBuilder();
                SetReportTitle = false;
                var firstDataset = Children.Datasets.FirstOrDefault();
                if (firstDataset != null)
                {
                    var settings = (GraphNamingInclude)Settings.Default.GraphNamingInclude;
                    if ((settings & GraphNamingInclude.Type) == GraphNamingInclude.Type)
                    {
                        sb.Append(firstDataset.Device.Name);
                    }
                    if ((settings & GraphNamingInclude.Serial) == GraphNamingInclude.Serial)
                    {
                        if (sb.Length > 0) { sb.Append(' '); }
                        sb.Append(firstDataset.Device.SerialNumber);
                    }
                    if ((settings & GraphNamingInclude.ID) == GraphNamingInclude.ID)
                    {
                        if (sb.Length > 0) { sb.Append(' '); }
                        sb.Append(firstDataset.Device.ID);
                    }
                    if ((settings & GraphNamingInclude.DownloadDate) == GraphNamingInclude.DownloadDate
                        && firstDataset.DownloadTime != DateTime.MinValue && firstDataset.DownloadTime != VelleNix.Extensions.MTEPOCH)
                    {
                        if (sb.Length > 0) { sb.Append(' '); }
                        sb.Append(firstDataset.DownloadTime);
                    }
                }
                Title = sb.ToString();
                if (Title == string.Empty) { Title = Resources.UntitledReport; }
            }

            foreach (var state in addedViews)
            {
                state.ViewPointsChanged += state_ViewPointsChanged;
            }

            if (!IsInitializing)
            {
                foreach (var state in addedViews.OfType<DatasetViewState>().Where(a => a.Unit.Type == UnitType.Temperature))
                {
                    DisplayCoolingFlags(state);
                }
            }

            RecalculateStartAndEndTimes();

            base.ViewStateAdded(addedViews);
            UpdateLastUser();
            OnPropertyChanged("Datapoints");
        }

        /// <summary>Called when views are removed.</summary>
        /// <param name="removedViews">Removed views.</param>
        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            foreach (var state in removedViews.OfType<DatasetViewState>())
            {
                state.ViewPointsChanged -= state_ViewPointsChanged;
            }

            RecalculateStartAndEndTimes();
            base.ViewStateRemoved(removedViews);
            UpdateLastUser();
            OnPropertyChanged("Datapoints");
        }

        /// <summary>Recalculates the <see cref="StartTime"/> and <see cref="EndTime"/> properties.</summary>
        private void RecalculateStartAndEndTimes()
        {
            var haveDatapoints = Children.Where(c => c.Time.Count > 0);
            if (haveDatapoints.Count() > 0)
            {
                StartTime = haveDatapoints.Min(a => a.Time.First());
                EndTime = haveDatapoints.Max(a => a.Time.Last());
            }
            else
            {
                StartTime = EndTime = DateTime.MinValue;
            }
        }

        /// <summary>Called when view states property changed.</summary>
        /// <param name="view">View.</param>
        /// <param name="args">Event arguments.</param>
        protected override void OnViewPropertyChanged(ViewStateBase view, PropertyChangedEventArgs args)
        {
            base.OnViewPropertyChanged(view, args);
            switch (args.PropertyName)
            {
                case "Modified":
                    if (view.Modified)
                    {
                        UpdateLastUser();
                    }
                    return;
                case "Values":
                    if (CoolingFlags != null)
                    {
                        if (view.Unit.Type == UnitType.Temperature)
                        {
                            CoolingFlags.Unit = view.Unit;
                        }
                        RecalculateCoolingFlags();
                    }

                    if (changing)
                    {
                        break;
                    }
                    changing = true; // non-concurrency hack, but should be fine

                    // if these are temperatures
                    var dvs = view as DatasetViewState;
                    var rateu = view.Unit as RateUnit;
                    if (dvs != null && rateu != null && dvs.ViewBaseUnit.Base == UnitBase.Temperature)
                    {
                        foreach (var a in Children.OfType<DatasetViewState>().Where(a => a != dvs && a.Unit.IsReadOnly && a.ViewBaseUnit.Base == UnitBase.Temperature))
                        {
                            a.Unit = rateu.Clone();
                        }
                    }
                    // update read-only views
                    else if (view.Unit.IsReadOnly && !(view.Unit is DerivedUnit))
                    {
                        foreach (var a in Children.Where(a => a != view && a.Unit.IsReadOnly && (a.Unit is DerivedUnit) == false && a.ViewBaseUnit.AllConversionsEU().Contains(view.Unit)))
                        {
                            a.Unit = view.Unit;
                        }
                    }
                    changing = false;
                    UpdateLastUser();
                    break;
                case "Time":
                    OnPropertyChanged("TimeMarkerChanged");
                    break;
            }
        }
        private bool changing = false;

        /// <summary>Listener for view points changed, to update cooling flags.</summary>
        private void state_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            RecalculateStartAndEndTimes(); // recalculate the start/end time

            OnPropertyChanged("Childrenov"); // could be undo/redo of add, recalc views
            var state = sender as DatasetViewState;
            if (state != null)
            {
                DisplayCoolingFlags(state);
            }
        }

        /// <summary>Adds a new dataset to this report.</summary>
        /// <param name="d">Dataset.</param>
        public void AddDataset(Dataset d)
        {
            var toAdd = new List<DatasetViewState>();
            for (int i = 0; i < d.Device.Channels.Count; i++)
            {
                if (!Children.OfType<DatasetViewState>().Any(a => a.Dataset.Equals(d) && a.ChannelIndex == i) && d.Device.Channels[i].Enabled)
                {
                    var state = new DatasetViewState(d, i) { Visible = d.Device.Channels[i].Visible};
                    if (d.Device.IsEngineeringUnitEnabled(i))
                    {
                        var eu = d.Device.Channels[i].EngineeringUnit;
                        eu.ReferenceUnit = d.Device.Channels[i].DisplayUnit;
                        state.Unit = eu;
                    }
                    toAdd.Add(state);
                }
            }
            Children.AddMany(toAdd);
            OnPropertyChanged("Title");
        }

        /// <summary>Determine cooling flags</summary>
        public void RecalculateCoolingFlags(bool refreshAll = true)
        {
            if (CoolingFlags == null || CoolingFlags.Flags.Count == 0)
            {
                return;
            }
            foreach (var state in Children.OfType<DatasetViewState>())
            {
                if (CoolingFlags.DisplayFlags && state.Unit.Type == UnitType.Temperature && !(state.Unit is EngineeringUnit)) // this is also ensured in display cooling flags
                {
                    if (state.Dataset.Device.Features.DeviceType != Device.SpecialDeviceType.DL760
                        || state.ViewBaseUnit.Type == UnitType.Voltage) // special case 760
                    {
                        DisplayCoolingFlags(state, refreshAll);
                        continue;
                    }
                }
                state.CoolingFlags.Clear();
            }
        }

        /// <summary>Determine the cooling flags on this state's points.</summary>
        /// <param name="state">State.</param>
        /// <param name="refreshAll">Update ALL of this states cooling flags? or just the ones that would change with this change?</param>
        public void DisplayCoolingFlags(DatasetViewState state, bool refreshAll = true)
        {
            if (CoolingFlags == null || state.Values.Count == 0 || state.Unit.Type != UnitType.Temperature)
            {
                return;
            }
            if (refreshAll || !CoolingFlags.DisplayFlags)
            {
                state.CoolingFlags.Clear();
            }
            if (!CoolingFlags.DisplayFlags)
            {
                return;
            }

            // look at how many flags we have
            int findex = state.CoolingFlags.Count;
            if (findex >= CoolingFlags.Flags.Count)
            {
                return;
            }

            CoolingFlag curFlag = CoolingFlags.Flags[findex];
            double thresh = CoolingFlags.Unit.Convert(curFlag.Threshold, state.Unit);

            int istart = 0;
            if (findex > 0)
            {
                istart = state.CoolingFlags[state.CoolingFlags.Keys.Max()].Index + 1;
            }
            else
            {
                istart = 0;
            }
            int count = state.Values.Count;

            double applicableDifDegF = 40d;
            double dif5 = 5d, dif2 = 2d;

            VSAnnotation last = null, flag = null;
            string delta;
            string flagformat = Resources.AnnotationDescription;

            bool dec = true;
            bool checkingDifs = findex > 0;
            double minDegF = double.MaxValue;
            for (int i = istart; i < count; i++)
            {
                double cur = state.Values[i].Value;

                if (i - 1 >= 0)
                {
                    double last2 = state.Values[i - 1].Value;

                    if (!checkingDifs)
                    {
                        checkingDifs = cur > thresh;
                        continue;
                    }

                    double lastInDegF = state.Unit.Convert(last2, TemperatureF.Instance);
                    double curInDegF = state.Unit.Convert(cur, TemperatureF.Instance);

                    if (findex == 0) // first always decreasing
                    {
                        dec = cur < last2;
                    }
                    else
                    {
                        if (curInDegF >= applicableDifDegF)
                        {
                            dec &= (lastInDegF - minDegF <= dif5);
                        }
                        else
                        {
                            dec &= (lastInDegF - minDegF <= dif2);
                        }

                        if (lastInDegF < minDegF)
                        {
                            minDegF = lastInDegF;
                        }
                    }
                }

                if (checkingDifs && dec)
                {
                    if (cur <= thresh)
                    {
                        if (last != null)
                        {
                            delta = '\n' + (state.Time[i] - state.Time[last.Index]).ToString();
                        }
                        else
                        {
                            delta = string.Empty;
                        }
                        flag = new VSAnnotation(i, string.Format(flagformat, curFlag.Name, cur, state.Unit.Label, state.Time[i].ToString(Helpers.GetDateTimeFormat()), delta));
                        state.CoolingFlags.Add(i, flag);

                        // increment the flag counter
                        if (++findex >= CoolingFlags.Flags.Count)
                        {
                            checkingDifs = false;
                            findex = 0;
                            minDegF = double.MaxValue;
                        }
                        else
                        {
                            minDegF = state.Unit.Convert(cur, TemperatureF.Instance);
                        }
                        curFlag = CoolingFlags.Flags[findex];
                        thresh = CoolingFlags.Unit.Convert(curFlag.Threshold, state.Unit);
                        last = flag;
                    }
                }
                else // if it goes above the no longer checking difs
                {
                    if (cur < CoolingFlags.Unit.Convert(CoolingFlags.Flags[0].Threshold, state.Unit))
                    {
                        checkingDifs = false;
                    }
                    findex = 0;
                    curFlag = CoolingFlags.Flags[findex];
                    thresh = CoolingFlags.Unit.Convert(curFlag.Threshold, state.Unit);
                    last = null;
                    minDegF = double.MaxValue;
                }
            }
        }

        /// <summary>
        /// Called when localization changed.
        /// </summary>
        public virtual void RefreshLocalization()
        {
            OnPropertyChanged(string.Empty); // may not fish up all the properties, but indexer should at least.
            OnPropertyChanged("CreatedDate");
            OnPropertyChanged("ModifiedDate");
            Children.UpdateDateTimeFormat();
            Children.UnitView.RefreshLocalization();
        }

        /// <summary>Util function to set the last modified user to currently logged in, and set the modified date to this instant.</summary>
        protected void UpdateLastUser()
        {
            if (IsInitializing)
            {
                return;
            }
            LastModifiedUser = LORRIRIA.Security.Secure.CurrentUserName;
            ModifiedDate = DateTime.Now;
            Modified = true;
            RemoveSign();
        }

        /// <summary>Determines a time format string based on the rate.</summary>
        /// <param name="minRate">Rate.</param>
        /// <returns>Format string.</returns>
        public static string GetTimeBaseString(double minRate)
        {
            string subsecs = null;
            if (minRate < 1)
            {
                subsecs = new string('f', GetNumberofSigDigits(minRate));
            }

            string timeformat = Helpers.GetTimeFormat();
            if (subsecs != null)
            {
                if (subsecs.Length > 0)
                {
                    timeformat = Regex.Replace(timeformat, @"([hH]+:mm:ss)", @"$1." + subsecs);
                }
            }
            return timeformat;
        }

        /// <summary>Determines a time format string based on the rate.</summary>
        /// <param name="rates">Rate.</param>
        /// <returns>Format string.</returns>
        protected static string GetTimeBaseString(IEnumerable<double> rates)
        {
            double minRate = 1;
            if (rates.ToArray().Length != 0)
            {
                minRate = rates.Min();
            }
            return GetTimeBaseString(minRate);
        }

        /// <summary>Determine the number of significant digits for a value</summary>
        /// <param name="value">Value to look at</param>
        /// <returns>Number of sig figs &lt;= 4</returns>
        public static int GetNumberofSigDigits(double value)
        {
            if (value == 0)
            {
                return 0;
            }
            double epsilon = value;
            double rest = value - (int)value;
            int count = 0;
            while (rest >= epsilon)
            {
                value *= 10;
                rest = value - (int)value;
                if (++count >= 4)
                {
                    break;
                }
            }
            return count;
        }

        #region Time Markers

        private void TimeMarkerCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                ProcessNewTimeMarkerCollections(e.NewItems.Cast<TimeMarkerCollection>());
            }
            if (e.OldItems != null)
            {
                ProcessRemovedTimeMarkerCollections(e.OldItems.Cast<TimeMarkerCollection>());
            }
        }

        private void ProcessNewTimeMarkerCollections(IEnumerable<TimeMarkerCollection> collections)
        {
            foreach (var col in collections)
            {
                foreach (var marker in col.Markers)
                {
                    ProcessAddTimeMarker(marker);

                    marker.PropertyChanged += object_PropertyChanged;
                }
                col.PropertyChanged += object_PropertyChanged;
                col.Markers.CollectionChanged += Markers_CollectionChanged;
            }
        }

        private void ProcessRemovedTimeMarkerCollections(IEnumerable<TimeMarkerCollection> collections)
        {
            foreach (var col in collections)
            {
                foreach (var marker in col.Markers)
                {
                    ProcessRemoveTimeMarker(marker);

                    marker.PropertyChanged -= object_PropertyChanged;
                }
                col.PropertyChanged -= object_PropertyChanged;
                col.Markers.CollectionChanged -= Markers_CollectionChanged;
            }
        }

        private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (TimeMarker marker in e.NewItems)
                {
                    ProcessAddTimeMarker(marker);
                    marker.PropertyChanged += object_PropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (TimeMarker marker in e.OldItems)
                {
                    ProcessRemoveTimeMarker(marker);
                    marker.PropertyChanged -= object_PropertyChanged;
                }
            }
        }

        /// <summary>Update last user on property change.</summary>
        private void object_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateLastUser();
        }

        /// <summary>Handler for when a time marker has been added.</summary>
        protected virtual void ProcessAddTimeMarker(TimeMarker marker)
        {
        }

        /// <summary>Handler for when a time marker has been removed.</summary>
        protected virtual void ProcessRemoveTimeMarker(TimeMarker marker)
        {
        }

        #endregion

        /// <summary>Used for retrieving information when serializing this object.</summary>
        /// <param name="info">Information</param>
        /// <param name="ctxt">Context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // determine the state, if it's Persistence (used in Remoting) then it's a different case.
            if (ctxt.State == StreamingContextStates.Persistence)
            {
                DebugOut.WriteLine("MTSerialize", "Enter GetObjectData(), state == Persistence");
            }
            else
            {
                DebugOut.WriteLine("MTSerialize", "Enter GetObjectData(), Another case! ");
            }

            info.AddValue("comment", Comment);
            info.AddValue("createdDate", CreatedDate.ToUniversalTime());
            info.AddValue("modifiedDate", ModifiedDate.ToUniversalTime());
            info.AddValue("creationUser", CreationUser);
            info.AddValue("lastModifiedUser", LastModifiedUser);
            info.AddValue("title", Title);
            info.AddValue("children", (ctxt.Context as ISerializerDestination).StoreObject(Children));

            info.AddValue("Sign", SignedUser);

            info.AddValue("deserializationVersion", CURRENT_DESERIALIZATION_VERSION);

            info.AddValue("PassHash", _passHash);
            info.AddValue("CoolingFlags", CoolingFlags);
            if (TimeMarkerCollections.Count > 0)
            {
                info.AddValue("TimeMarkers", TimeMarkerCollections.ToArray()); // only serialize if on
            }
        }

        #endregion

        #region Save and serialize

        /// <summary>Gets or sets the <see cref="ByteBinSerializerHelper"/> that was used to save this report.</summary>
        public ByteBinSerializerHelper CollectionSaver
        {
            get { return _CollectionSaver; }
            set
            {
                if (value == _CollectionSaver)
                    return;
                _CollectionSaver = value;
                OnPropertyChanged("CollectionSaver");
            }
        }
        [NonSerialized]
        private ByteBinSerializerHelper _CollectionSaver;

        /// <summary>Gets or sets the last location this report was saved to.</summary>
        public SaveDestination LastSaveDestination{ get; set; }

        /// <summary>Gets or sets the last file this report was saved to.</summary>
        /// <remarks>Only applicable for files.</remarks>
        public string LastSaveLocation { get; set; }

        /// <summary>Flag to show the report has been saved at least once.</summary>
        public bool Saved { get; set; }

        /// <summary>Saves this report to disk.</summary>
        /// <param name="fileName">File name.</param>
        public void Save(string fileName)
        {
            LastSaveLocation = fileName;
            Save(SaveDestination.File);
        }

        /// <summary>Saves this report to disk.</summary>
        public void Save()
        {
            Save(LastSaveDestination);
        }

        /// <summary>Saves this report to disk.</summary>
        public void Save(SaveDestination destination, RPTDirectory folder = null)
        {
            if (WasSigned)
            {
                IsSigned = false;
                SignedUser = null;
            }

            switch (destination)
            {
                case SaveDestination.File:
                    MTFFReport report = new MTFFReport(this);
                    report.Save(LastSaveLocation);
                    break;
                case SaveDestination.Database:
                    MTDB.ImportReport(this, folder);
                    break;
                case SaveDestination.Collection:
                    _CollectionSaver.UpdateReport(this);
                    break;
            }
            LastSaveDestination = destination;
            Saved = true;
        }

        /// <summary>Gets a preview of how this will look in in the add to report window.</summary>
        public virtual string PreviewText
        {
            get
            {
                return string.Format(Resources.AddToReportPreviewTextFormat, Title);
            }
        }

        #endregion

        #region Sign methods

        /// <summary>Signs this report.</summary>
        /// <param name="toSign">Signature.</param>
        /// <returns>True if this report was successfully signed, otherwise false.</returns>
        public bool Sign(Signature toSign)
        {
            var lastsigner = SignedUser;
            var lastWasSigned = WasSigned;
            var lastIsSigned = IsSigned;
            try
            {
                SignedUser = toSign;
                WasSigned = false;
                IsSigned = true;
                Save();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Resources.ErrorOccurredWhileSavingFormat, ex.GetInnerMessage()), Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);

                SignedUser = lastsigner;
                WasSigned = lastWasSigned;
                IsSigned = lastIsSigned;
                return false;
            }
        }

        /// <summary>Removes the Sign off, if one exists.</summary>
        public void RemoveSign()
        {
            if (IsSigned)
            {
                IsSigned = false;
                WasSigned = true;
            }
        }

        #endregion

        #region Lock

        private string _passHash = string.Empty;

        /// <summary>Locks this report with a password.</summary>
        /// <param name="password">Password.</param>
        /// <exception cref="System.InvalidOperationException">If this report is already locked.</exception>
        /// <exception cref="System.InvalidOperationException">If password is empty.</exception>
        /// <exception cref="System.InvalidOperationException">If it cannot be saved (it stays unlocked).</exception>
        public void Lock(string password)
        {
            if (IsLocked)
            {
                throw new InvalidOperationException(Properties.ExceptionsRes.ReportAlreadyLocked);
            }
            if (string.IsNullOrWhiteSpace(password))
            {
                throw new InvalidOperationException(Properties.ExceptionsRes.CannotLockWithEmptyPassword);
            }
            string oldhash = _passHash;
            string oldLastModifiedUser = LastModifiedUser;
            DateTime oldLastModifiedDate = ModifiedDate;
            bool wasLocked = SignedUser.IsLocked;
            try
            {
                _passHash = Security.Secure.GetBasicHashAsString(password);
                Lock();
                // don't want to do undo/redo for this
                LastModifiedUser = LORRIRIA.Security.Secure.CurrentUserName;
                ModifiedDate = DateTime.Now;

                Save(); // save the password (though the modifications above will still be relevant)
            }
            catch (Exception ex) // restore old on failure
            {
                _passHash = oldhash;
                if (!wasLocked)
                {
                    Unlock();
                }
                LastModifiedUser = oldLastModifiedUser;
                ModifiedDate = oldLastModifiedDate;
                throw new InvalidOperationException(ex.Message, ex);
            }
            finally
            {
                OnPropertyChanged("IsLocked");
            }
        }

        /// <summary>Determines if this is the correct password.</summary>
        /// <param name="password">Password.</param>
        /// <returns>True if the password is valid.</returns>
        public bool VerifyPassword(string password)
        {
            byte[] stored = Convert.FromBase64String(_passHash);
            byte[] compare = Secure.GetBasicHash(password);

            if (stored.ByteArraySequenceEqual(compare))
            {
                return true;
            }
            return false;
        }

        /// <summary>Unlocks this report.</summary>
        /// <param name="password">Password.</param>
        /// <returns>True if this was unlocked, otherwise false.</returns>
        /// <exception cref="System.InvalidOperationException">Unlock called on a report that does not have a lock.</exception>
        public bool Unlock(string password)
        {
            if (!IsLocked)
            {
                throw new InvalidOperationException(Properties.ExceptionsRes.TheReportIsNotLocked);
            }
            
            byte[] stored = Convert.FromBase64String(_passHash);
            byte[] compare = Secure.GetBasicHash(password);

            if (stored.ByteArraySequenceEqual(compare))
            {
                Unlock();

                UpdateLastUser();
                OnPropertyChanged("IsLocked");
                return true;
            }
            return false;
        }

        /// <summary>Locks the report, assuming it has a valid password stored.</summary>
        protected virtual void Lock()
        {
            SignedUser.Lock();
        }

        /// <summary>Unlocks the locked report.</summary>
        protected virtual void Unlock()
        {
            SignedUser.Unlock();
        }
        #endregion

        #region IDisposable Members

        /// <summary>Disposes this class.</summary>
        public override void Dispose()
        {
            IsDisposed = true;
            TimeMarkerCollections.CollectionChanged -= TimeMarkerCollections_CollectionChanged;
            ProcessRemovedTimeMarkerCollections(TimeMarkerCollections);
            foreach (var state in Children)
                state.ViewPointsChanged -= state_ViewPointsChanged;
            base.Dispose();
        }

        #endregion

        #region Temporary deserialization members
        private DataViewChildrenCollection _deserializationTempChildren;
        private TimeMarkerCollection[] _tempMarkers;
        #endregion
    }
}
