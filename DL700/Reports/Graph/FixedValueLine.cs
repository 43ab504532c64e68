using VelleNix.Units;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;

namespace LORRIRIA.Reports.Graph
{
    #region FixedValueLine
    /// <summary>
    ///   A serializable class that inherits from ValueLine and is a horizontal line that represents a value that remains constant.
    /// </summary>
    [Serializable]
    public sealed class FixedValueLine : ValueLine
    {
        #region Member Variables
        /// <summary>
        /// _baseValue is held in BaseUnit; _value is held in the line's Unit, rounded to its
        /// display value.
        /// </summary>
        private double _baseValue;
        private double _value;
        private Unit _baseUnit;
        #endregion Member Variables

        #region Constructors

        /// <summary>
        ///     A new line (added in the value line management dialog): it takes the unit of the report's first visible channel
        /// </summary>
        public FixedValueLine()
        {
        }

        /// <summary>
        ///     Deserialization constructor
        /// </summary>
        private FixedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries are read by name, so missing ones keep their defaults and unknown ones are
            // ignored.
            SerializationInfoEnumerator e = info.GetEnumerator();
            while (e.MoveNext())
            {
                SerializationEntry entry = e.Current;
                switch (entry.Name)
                {
                    case "_baseValue":
                        {
                            this.BaseValue = info.GetDouble(entry.Name);
                            break;
                        }
                    case "_baseUnit":
                        {
                            this._baseUnit = (Unit)info.GetValue(entry.Name, typeof(Unit));
                            break;
                        }
                    case "Unit":
                        {
                            // Unit is set before any report is attached. UpdateValue runs again
                            // once the report is attached.
                            this.Unit = (Unit)info.GetValue(entry.Name, typeof(Unit));
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            // This may be reversed by UpdateValue when the report is attached.
            this.CanBeVisible = true;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        ///   Gets the name of the instance class
        /// </summary>
        public override string Name
        {
            get { return LineManagementRes.FixedValueLineName; }
        }

        /// <summary>
        ///   Gets the description of the instance class
        /// </summary>
        public override string Description
        {
            get { return LineManagementRes.FixedValueLineDesc; }
        }

        /// <summary>
        ///   Gets or sets the base value.
        /// </summary>
        public double BaseValue
        {
            get { return _baseValue; }
            set
            {
                if (_baseValue == value)
                    return;
                _baseValue = value;
                OnPropertyChanged("BaseValue");
            }
        }

        /// <summary>
        ///   Gets or sets the base unit.
        /// </summary>
        public Unit BaseUnit
        {
            get { return _baseUnit; }
            set
            {
                // If the units match, nothing changes, including Unit.
                if (UnitExtensions.Matches(_baseUnit, value))
                    return;
                _baseUnit = value;
                // Always set unit when the base unit is set
                this.Unit = value;
                OnPropertyChanged("BaseUnit");
            }
        }

        /// <summary>
        ///   Gets or sets the line value.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                // The check compares the unrounded input, while _value ends up holding the rounded
                // DisplayValue.
                if (_value == value)
                    return;
                //Just using process value to round to precision instead of its entire purpose
                OnDisplayValueChanged(value);

                //internal _value = processed value
                _value = DisplayValue;
                OnPropertyChanged("Value");
            }
        }

        protected override string DefaultDisplayLabel
        {
            get { return string.Empty; }
        }

        protected override bool CanDrag
        {
            get { return true; }
        }
        #endregion Properties

        /// <summary>
        ///   Update the backing field for the base value
        /// </summary>
        internal void UpdateBaseValue()
        {
            // If Unit and BaseUnit differ in type and BaseUnit is an ITemp whose type is not Temp,
            // the value is stored unconverted. Otherwise it is converted from Unit to BaseUnit.
            _baseValue = Unit.Type != BaseUnit.Type && BaseUnit is ITemp && BaseUnit.Type != UnitType.Temp ? _value : Unit.Convert(_value, BaseUnit);
        }
        

        private void UpdateValue(Unit oldUnit = null)
        {
            if(BaseUnit != null && Unit != null)
            {
                // The line can be shown only when its unit has the base unit's type or is one of
                // the base unit's conversions; otherwise it is hidden.
                if (BaseUnit.Type == Unit.Type || BaseUnit.AllConversionsEU().Contains(Unit))
                {
                    this.CanBeVisible = true;
                    // Recomputed from the stored base value, so repeated unit changes do not pile
                    // up rounding.
                    if((!(BaseUnit is ITemp) || BaseUnit.Type == UnitType.Temp))
                    {
                        this.Value = Round(BaseUnit.Convert(BaseValue, Unit));
                    }
                    else
                    {
                        // For such a base unit the base value is not converted. The value is
                        // carried over from the old unit when the types match; otherwise the raw
                        // base value is used.
                        if(oldUnit?.Type == Unit.Type)
                        {
                            this.Value = oldUnit.Convert(this.Value,Unit);
                        }
                        else
                        {
                            this.Value = BaseValue;
                        }
                    }
                    return;
                }
            }
            this.CanBeVisible = false;
        }

        #region ValueLine Overrides

        protected override void ProcessReportAttached()
        {
            // Only a new line with no base unit takes its units from the first visible channel.
            // With no visible channel, the units stay null and UpdateValue hides the line.
            var channel = this.BaseUnit == null ? Report.Providers.FirstOrDefault(p => p.Visible) : null;
            if (channel != null)
            {
                // BaseUnit is set first because its setter also sets Unit to the base unit. The
                // next line then switches Unit to the channel's display unit.
                this.BaseUnit = channel.View.ViewBaseUnit;
                this.Unit = channel.View.Unit;
            }
            base.ProcessReportAttached();
            this.UpdateValue(); // a reopened line's unit came before its report: rounded now
        }

        /// <summary>Called when the line unit changed.</summary>
        /// <remarks>Subviews use this method to update themselves to use the new unit</remarks>
        protected override void OnUnitChanged(Unit oldUnit, Unit newUnit)
        {
            // The plotter for the new unit is chosen before the base handler and before the value
            // is recalculated.
            UpdatePlotter();
            base.OnUnitChanged(oldUnit, newUnit);
            this.UpdateValue(oldUnit);
        }

        /// <summary>
        /// Processes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void ProcessLineValue(double value)
        {
            base.ProcessLineValue(value);

            // _value is written directly, bypassing the Value setter's equality check, and the
            // base value is then recomputed from it.
            _value = DisplayValue;
            OnPropertyChanged("Value");
            UpdateBaseValue();
           
        }

        /// <summary>
        /// Gets the best precision for the line.
        /// </summary>
        protected override int GetPrecision()
        {
            var query = Report.Providers.Where(c => c.Visible 
                                                 && c.Plotter == this.Plotter 
                                                 && c.View.Unit == this.Unit);

            // Uses the highest precision among visible channels on this plotter with this unit, or
            // 2 when there are none.
            if (query.Count() > 0)
            {
                return query.Max(a => a.View.Precision);
            }

            return 2;
        }

        /// <summary>Gets the resolution for the line.</summary>
        /// <param name="precision">The precision.</param>
        protected override double GetResolution(double precision)
        {
            var query = Report.Providers.Where(c => c.Visible
                                                  && c.Plotter == this.Plotter
                                                  && c.View.Unit == this.Unit);

            // A channel's own resolution is used only when exactly one channel matches.
            if (query.Count() == 1)
            {
                return query.First().View.Resolution;
            }

            return base.GetResolution(precision);
        }
        #endregion

        private void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var channel in e.NewItems.OfType<ViewStateBase>())
                {
                    channel.PropertyChanged += channel_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (var channel in e.OldItems.OfType<ViewStateBase>())
                {
                    channel.PropertyChanged -= channel_PropertyChanged;
                }
                this.CanBeVisible = this.Report.Children.Any(c => c.Visible && c.Unit == this.Unit);
            }

            this.UpdatePrecisionResolution();
        }

        private void channel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Visible" || e.PropertyName == "Unit")
            {
                if(this.Report != null && this.Plotter != null)
                {
                    // A hidden plotter, or one that is not a DependentPlotter, is replaced first.
                    if(this.Plotter.Visibility != Visibility.Visible || !(this.Plotter is Microsoft.Research.DynamicDataDisplay.DependentPlotter))
                    {
                        this.UpdatePlotter();
                    }

                    // Assumes BaseUnit is set.
                    IEnumerable<Unit> compatibleUnits = this.BaseUnit.AllConversionsEU();

                    var visibleChannels =
                        Report.Providers.Where(c => c.Visible && c.Plotter == this.Plotter);
                    //give preference to same unit
                    DataGraphProvider providerToUse =
                        visibleChannels.FirstOrDefault(a => compatibleUnits.Contains(a.View.Unit));
                    // If no channel has a compatible unit, the line adopts the units of the
                    // channel that raised the change, provided that channel is visible on this
                    // plotter.
                    if (providerToUse == null)
                    {
                        providerToUse = visibleChannels.FirstOrDefault(p => p.View == sender as ViewStateBase);
                        if (providerToUse != null)
                        {
                            this.BaseUnit = providerToUse.View.ViewBaseUnit;
                            this.Unit = providerToUse.View.Unit;
                        }
                    }

                    if (providerToUse != null)
                    {
                        // Recalculates the chosen channel's normalisation before the line is
                        // redrawn against it.
                        providerToUse.UpdateGainOffset();
                        this.CanBeVisible = true;

                        this.UpdatePrecisionResolution();
                        // Changing Unit goes through OnUnitChanged. Otherwise the current value is
                        // processed again so it is redrawn at the updated precision.
                        if (Unit != providerToUse.View.Unit)
                            Unit = providerToUse.View.Unit;
                        else
                            OnDisplayValueChanged(this._value);
                    }
                    else
                    {
                        this.CanBeVisible = false;
                    }
                }
            }
        }
        void UpdatePlotter()
        {
            if (Report != null)
            {
                // If there is no report, no visible channel in this unit, or no plotter for it,
                // Plotter is left unchanged.
                var channel = Report.Providers.FirstOrDefault(p => p.Visible && p.View.Unit == this.Unit);
                if (channel != null)
                {
                    var plotter = Report.GetPlotterFromBaseUnit(channel.View.ViewBaseUnit, channel.View.Unit);
                    if (plotter != null)
                    {
                        Plotter = plotter;
                    }
                }
            }
        }

        #region ISerializable Interface

        /// <summary>
        ///   Populates a System.Runtime.Serialization.SerializationInfo with the data needed 
        ///   to serialize the target object.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see System.Runtime.Serialization.StreamingContext) for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Add value line extra members contain in the base, to serialization info
            base.GetObjectData(info, context);

            // Add this classes extra mebers to serialization info
            info.AddValue("_baseValue", BaseValue);
            // Read back by name in the deserialization constructor.
            info.AddValue("_baseUnit", this.BaseUnit);
            info.AddValue("Unit", this.Unit);
        }
        #endregion
    }
    #endregion Fixed Value Line
}
