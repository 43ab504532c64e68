using System.Collections.Generic;
using VelleNix.Units;
using MTCommon;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Class used to display the unit and title for the specific axis
    /// </summary>
    public class AxisInfo : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Assigned through the properties in the constructor, so it may differ from the value
        /// passed only if a subclass changes the setter.
        /// </summary>
        private Unit _baseUnit;
        private Unit _displayUnit;
        private readonly DependentPlotter _plotter;
        private readonly NumericAxis _axis;
        private readonly VerticalAxisTitle _title;
        private readonly AxisNavigation _navigation;
        private readonly List<DataGraphProvider> _providers;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="baseUnit"></param>
        /// <param name="displayUnit"></param>
        /// <param name="axis"></param>
        /// <param name="title"></param>
        public AxisInfo(Unit baseUnit, Unit displayUnit, DependentPlotter plotter, NumericAxis axis, VerticalAxisTitle title, AxisNavigation navigation)
        {
            // Set through the properties rather than the fields, so PropertyChanged is raised for
            // both units during construction.
            this.BaseUnit = baseUnit;
            this.DisplayUnit = displayUnit;
            this._plotter = plotter;
            this._axis = axis;
            this._title = title;
            this._navigation = navigation;
            // Always created here and never replaced, so Providers is never null.
            this._providers = new List<DataGraphProvider>();
        }

        /// <summary>
        /// Gets and Sets the Base unit for the axis
        /// </summary>
        public Unit BaseUnit
        {
            get { return this._baseUnit; }
            set
            {
                // Compares instances, not values: assigning a different Unit object that is equal
                // in value still raises PropertyChanged.
                if (!ReferenceEquals(this._baseUnit, value))
                {
                    this._baseUnit = value;
                    this.OnPropertyChanged("BaseUnit");
                }
            }
        }

        /// <summary>
        /// Gets and Sets the Display unit for the axis
        /// </summary>
        public Unit DisplayUnit
        {
            get { return this._displayUnit; }
            set
            {
                if (!ReferenceEquals(this._displayUnit, value))
                {
                    this._displayUnit = value;
                    this.OnPropertyChanged("DisplayUnit");
                }
            }
        }

        /// <summary>
        /// Gets the Plotter for the axis
        /// </summary>
        public DependentPlotter Plotter
        {
            get { return this._plotter; }
        }

        /// <summary>
        /// Gets the Axis control for the axis
        /// </summary>
        public NumericAxis Axis
        {
            get { return this._axis; }
        }

        /// <summary>
        /// Gets the Axis title for the axis
        /// </summary>
        public VerticalAxisTitle Title
        {
            get { return this._title; }
        }

        /// <summary>
        /// Gets the Axis ticks provider for the axis
        /// </summary>
        public MTNumericTicksProvider TicksProvider
        {
            // Null only when there is no Axis. The cast throws if the axis control uses any ticks
            // provider other than MTNumericTicksProvider.
            get { return this.Axis == null ? null : (MTNumericTicksProvider)this.Axis.AxisControl.TicksProvider; }
        }

        /// <summary>
        /// Gets the Axis navigation for the axis
        /// </summary>
        public AxisNavigation Navigation
        {
            get { return this._navigation; }
        }

        /// <summary>
        /// Gets the list of datagraphproviders on the axis
        /// </summary>
        public List<DataGraphProvider> Providers
        {
            // Returns the live list. Callers add and remove providers directly, and no change
            // notification is raised.
            get { return this._providers; }
        }
    }

}
