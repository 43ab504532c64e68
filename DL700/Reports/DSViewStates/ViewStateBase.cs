/*
 * Holds the shared display state for one plotted channel view: title, visibility, selection,
 * header mode, display unit, annotations and a lazily built list of values with their range and
 * resolution. Derived classes fill `_values`, `_range` and the resolution through `PrepareValues`,
 * which the `Values`, `Range` and `Resolution` getters call on first access. Property setters
 * raise change notifications and mark the object modified. Serialization writes a fixed set of
 * named keys that the protected constructor reads back, after which `Modified` is reset. The
 * static helpers derive display precision and resolution from a channel, its sensor or display
 * unit and the chosen unit.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Channels;
using static VelleNix.Device;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using VelleNix.Units;
using MTCommon;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Properties;

#endregion

namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public abstract class ViewStateBase : ModificationAndNotifyPropertyBase, IHaveDatabaseKey, IDisposable, ISerializable
    {
        /// <summary>
        /// Raised through the `OnViewPointsChanged` overloads, which wrap a single point in a
        /// one-element array or send arguments with no points.
        /// </summary>
        public event EventHandler<ViewPointsChangedEventArgs> ViewPointsChanged;
        /// <summary>
        /// Stays null until `PrepareValues` builds it; the lazy getters test this field to decide
        /// whether preparation is still pending.
        /// </summary>
        protected System.Collections.ObjectModel.Collection<DBox> _values = null;

        /// <summary>
        /// Read-only wrapper over `_values`, created once and handed out by `Values` until
        /// `_values` is rebuilt.
        /// </summary>
        protected ReadOnlyCollection<DBox> _roValues = null;

        public abstract IList<DateTime> Time { get; }
        public abstract IList<ReadingStatus> Status { get; }
        public abstract IList<AlarmTypes> Alarms { get; }
        protected abstract void PrepareValues();
        protected abstract bool ValidateUnit(Unit newUnit);
        protected abstract void OnUnitChanged();
        private bool _visible = true;
        private double _Resolution;
        public abstract string ChannelHeaderText { get; }
        private int _precision;
        private Unit viewBaseUnit = null; //original sensor unit
        protected Unit _currentUnit = null;
        protected Range _range;
        private string _title;
        private bool _isSelected;
        private int _selectedIndex;
        private ViewStateHeaderMode _headerMode;
        private string _valueStringFormat;

        /// <summary>
        /// A dictionary of all the annotations for the current view
        /// </summary>
        private AnnotationDictionary annotationDictionary;

        protected abstract void GetAnnotations();

        #region Constructors
        /// <summary>
        /// Settings supply the initial header mode, both units start as `None.Instance`, and
        /// `SelectedIndex` -1 means no point is selected.
        /// </summary>
        public ViewStateBase()
        {
            HeaderMode = (ViewStateHeaderMode)Settings.Default.DefaultViewHeaderText;
            ViewBaseUnit = _currentUnit = None.Instance;
            _selectedIndex = -1;
            Title = string.Empty;
            Annotations = new AnnotationDictionary();
        }

        /// <summary>
        /// Chains to the default constructor first, so every field has its default before the
        /// stored values are applied.
        /// </summary>
        protected ViewStateBase(SerializationInfo info, StreamingContext ctxt)
            : this()
        {
            // Annotations are only present in file streams, matching `GetObjectData`, so other
            // contexts keep the empty dictionary from the default constructor.
            if (ctxt.State == StreamingContextStates.File)
            {
                VSAnnotation[] tempAnnotations = (VSAnnotation[])info.GetValue("Annotations", typeof(VSAnnotation[]));
                this.Annotations = new AnnotationDictionary();
                foreach (VSAnnotation annotation in tempAnnotations)
                {
                    // Annotations are keyed by their own `Index`.
                    Annotations.Add(annotation.Index, annotation);
                }
            }

            Title = info.GetString("Title");
            Visible = info.GetBoolean("Visible");
            IsSelected = info.GetBoolean("IsSelected");

            // The `SelectedIndex` setter forces `IsSelected` to true, so a saved state of
            // `IsSelected` false with index 4 loads as selected; an index of -1 matches the
            // default and changes nothing.
            SelectedIndex = info.GetInt32("SelectedIndex");
            HeaderMode = (ViewStateHeaderMode)info.GetValue("HeaderTextMode", typeof(ViewStateHeaderMode));
            // At this point `_currentUnit` is `None.Instance`, so the setter calls `ValidateUnit`
            // on the stored unit and may ignore it if the derived class rejects it.
            Unit = (Unit)info.GetValue("Unit", typeof(Unit));
            // The setters above mark the object modified, so the flag is cleared to show the
            // freshly loaded state as unchanged.
            Modified = false;
        }
        #endregion

        protected void OnViewPointsChanged(DBox pointAdded)
        {
            OnViewPointsChanged(new DBox[] { pointAdded });
        }

        protected void OnViewPointsChanged(IList<DBox> pointsAdded)
        {
            OnViewPointsChanged(new ViewPointsChangedEventArgs(pointsAdded));
        }

        protected void OnViewPointsChanged()
        {
            OnViewPointsChanged(new ViewPointsChangedEventArgs());
        }

        protected void OnViewPointsChanged(ViewPointsChangedEventArgs args)
        {
            ViewPointsChanged?.Invoke(this, args);
        }

        public ReadOnlyCollection<DBox> Values
        {
            get
            {
                // `PrepareValues` is expected to assign `_values`, and the old wrapper is dropped
                // so that a rebuilt collection gets a new one.
                if (_values == null)
                {
                    PrepareValues();
                    _roValues = null;
                }
                if (_roValues == null)
                {
                    // `ReadOnlyCollection` wraps the list without copying it, so later changes to
                    // `_values` show through this instance.
                    _roValues = new ReadOnlyCollection<DBox>(_values);
                }
                return _roValues;
            }
        }
        public double Resolution
        {
            get
            {

                // Returns `_Resolution` only after `PrepareValues` has had a chance to set it.
                if (_values == null)
                {
                    this.PrepareValues();
                }
                return _Resolution;
            }
            protected set
            {
                _Resolution = value;
            }
        }
        public int Precision
        {
            get
            {
                return _precision;
            }
            protected set
            {
                // Out-of-range values are clamped to 0–15 rather than rejected, and they break
                // into an attached debugger so the bad caller can be found.
                if (value < 0)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    _precision = 0;
                }
                else if (value > 15)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    _precision = 15;
                }
                else
                {
                    _precision = value;
                }

                // Runs on every set, even when the value is unchanged, so `ValueStringFormat`
                // always follows `_precision`.
                UpdateValueStringFormat(_precision);
            }
        }

        public Unit ViewBaseUnit
        {
            get
            {
                return viewBaseUnit;
            }
            protected set
            {
                // The cast makes this a reference comparison, so a distinct but equal `Unit`
                // instance still counts as a change.
                if ((object)viewBaseUnit != value)
                {
                    viewBaseUnit = value;
                    OnPropertyChanged("ViewBaseUnit");
                }
            }
        }
        public Unit Unit
        {
            get
            {
                return _currentUnit;
            }
            set
            {
                // Ignores null and the same instance, and lets the derived class veto the unit
                // once a current unit exists.
                if (value == null || (object)value == (object)_currentUnit || ((object)_currentUnit != null && !ValidateUnit(value)))
                    return;
                _currentUnit = value;
                // The conversion hook only runs once values have been built; before that there is
                // nothing to convert.
                if (_values != null)
                    OnUnitChanged();
                OnPropertyChanged("Unit");
                Modified = true;
            }
        }

        public Range Range
        {
            get
            {
                if (_values == null)
                {
                    this.PrepareValues();
                }
                return _range;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                    Modified = true;
                }
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged("Visible");
                    Modified = true;
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                // Choosing any index also marks the view as selected.
                IsSelected = true;
                OnPropertyChanged("SelectedIndex");
            }
        }

        public ViewStateHeaderMode HeaderMode
        {
            get { return _headerMode; }
            set
            {
                if (_headerMode == value)
                    return;
                _headerMode = value;
                OnPropertyChanged("HeaderMode");
                // Also notifies `DisplayedHeaderText`, since the displayed header depends on this
                // mode.
                OnPropertyChanged("DisplayedHeaderText");
                Modified = true;
            }
        }

        /// <summary>
        /// Builds a composite format string: precision 0 gives "{0:0}", and precision 3 gives
        /// "{0:0.000}". A negative argument throws from the string constructor, which the
        /// `Precision` setter prevents by clamping.
        /// </summary>
        public static string GetValueStringFormat(int precision)
        {
            if (precision == 0)
            {
                return "{0:0}";
            }
            else
            {
                return string.Format("{{0:0.{0}}}", new string('0', precision));
            }
        }

        protected void UpdateValueStringFormat(int precision)
        {
            ValueStringFormat = GetValueStringFormat(precision);
        }

        public string ValueStringFormat
        {
            get
            {
                return _valueStringFormat;
            }
            protected set
            {
                if (_valueStringFormat != value)
                {
                    _valueStringFormat = value;
                    OnPropertyChanged("ValueStringFormat");
                }
            }
        }

        /// <summary>
        /// Annotations for this instance of the view
        /// </summary>
        public AnnotationDictionary Annotations
        {
            get { return annotationDictionary; }
            protected set { annotationDictionary = value; }
        }


        /// <summary>
        /// Delegates to the virtual `OnDispose` so derived views can release their own resources.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        public virtual void OnDispose()
        {
        }

        #region ISerializable Members

        private long _databaseKey = 0;

        public long DatabaseKey
        {
            get { return _databaseKey; }
            set { _databaseKey = value; }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Annotations are written only for file streams; the key names here must match those
            // read in the serialization constructor.
            if (context.State == StreamingContextStates.File)
            {
                info.AddValue("Annotations", annotationDictionary.Values.ToArray());
            }

            info.AddValue("Title", Title);
            info.AddValue("Unit", Unit);

            info.AddValue("Visible", Visible);
            info.AddValue("IsSelected", IsSelected);

            info.AddValue("SelectedIndex", SelectedIndex);
            info.AddValue("HeaderTextMode", HeaderMode);

            // Saving counts as a clean point, so `Modified` is cleared after the data is written.
            Modified = false;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Widens the current range to include one new value. Reading `Range` may run
        /// `PrepareValues` if `_values` is still null.
        /// </summary>
        protected void UpdateRange(DBox newItem)
        {
            _range = new Range(Math.Min(newItem.Value, Range.Minimum), Math.Max(newItem.Value, Range.Maximum));
        }

        protected void UpdateRange()
        {
            // An empty list yields the range 0 to 0 instead of calling `Min` or `Max` on an empty
            // sequence, which would throw.
            if (_values.Count == 0)
            {
                _range = new Range(0, 0);
            }
            else
            {
                _range = new Range(_values.Select(a => a.Value).Min(), _values.Select(a => a.Value).Max());
            }
        }

        /// <summary>
        /// Pairs a resolution with the number of decimal digits used to display it.
        /// </summary>
        protected struct PrecisionResolution
        {
            private readonly double _resolution;
            private readonly int _precision;

            internal double Resolution { get { return _resolution; } }

            internal int Precision { get { return _precision; } }

            internal double ToDouble() { return _resolution; }

            internal PrecisionResolution(double resolution, int precision)
            {
                _resolution = resolution;
                _precision = precision;
            }

            internal PrecisionResolution(double resolution)
            {
                _resolution = resolution;
                _precision = resolution.GetPrecision();
            }

            internal PrecisionResolution(int precision)
            {
                _precision = precision;
                // Derives resolution from digits, for example precision 2 gives 10^-2 = 0.01.
                _resolution = Math.Pow(10, -precision);
            }
        }

        /// <summary>
        /// Picks one of four rules, in order. First, if the target unit has the same type as the
        /// channel's own unit (its display unit for thermocouples, otherwise its sensor unit), it
        /// converts the channel resolution. Second, for engineering or derived units, it scales the
        /// resolution by the relative gain. Third, for thermocouples in the sensor unit's type but
        /// a different base, it scales the sensor unit's rounding step. Otherwise it uses the
        /// unit's `RoundDigits`.
        /// </summary>
        protected static PrecisionResolution GetPrecisionResolution(Unit baseUnit, Channel channel, Unit unit, double deviceReadingIntervalSeconds)
        {
            PrecisionResolution retVal;

            // `&&` binds tighter than `||`, so the thermocouple test and the non-thermocouple test
            // are two separate alternatives.
            if (channel.HasThermocouple && channel.DisplayUnit.Type == unit.Type || !channel.HasThermocouple && channel.SensorUnit.Type == unit.Type)
            {
                retVal = new PrecisionResolution(ConvertResolution(channel.SensorUnit, channel, unit, 1));
            }
            else if (unit is EngineeringUnit || unit is DerivedUnit)
            {
                // Only rate units are scaled by the reading interval; every other unit uses a
                // factor of 1.
                double timeConverstionFactor = unit is RateUnit ? deviceReadingIntervalSeconds : 1;

                int precision =
                    (channel.Resolution * channel.SensorUnit.GetRelativeGain(unit, timeConverstionFactor))
                    .GetPrecision();

                //some relative gains may result in less precision than intended, 
                //so over-rule the result:
                precision = Math.Max(precision, channel.SensorUnit.Convert(1, unit, timeConverstionFactor).GetPrecision());

                retVal = new PrecisionResolution(precision);
            }
            else if (channel.HasThermocouple && channel.SensorUnit.Type == unit.Type && channel.SensorUnit.Base != unit.Base)
            {
                // Starts from the sensor unit's rounding step, for example `RoundDigits` 1 gives
                // 0.1, and multiplies it by the gain into the target unit.
                retVal = new PrecisionResolution(Math.Pow(10, -channel.SensorUnit.RoundDigits) * channel.SensorUnit.GetRelativeGain(unit));
            }
            else
            {
                retVal = new PrecisionResolution(unit.RoundDigits);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the raw channel resolution when no conversion applies. Otherwise it multiplies
        /// by the relative gain, taken from the display unit for thermocouples or from `baseUnit`
        /// together with the interval for other channels.
        /// </summary>
        protected static double ConvertResolution(Unit baseUnit, Channel channel, Unit unit, double readingIntervalSeconds = 1)
        {
            if (unit == baseUnit || (channel.HasThermocouple && channel.DisplayUnit == unit))
            {
                return channel.Resolution;
            }
            else
            {
                if (channel.HasThermocouple)
                {
                    // `Math.Abs` keeps the result positive even when the relative gain is
                    // negative.
                    return Math.Abs(channel.Resolution * channel.DisplayUnit.GetRelativeGain(unit));
                }
                else
                {
                    return Math.Abs(channel.Resolution * baseUnit.GetRelativeGain(unit, readingIntervalSeconds));
                }
            }
        }
        #endregion
    }

    
}
