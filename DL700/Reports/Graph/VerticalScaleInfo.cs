using VelleNix.Units;
using MTCommon;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Class to store values for the min and max of the vertical axis on the graph along with the 
    /// specific Unit to display those values in
    /// </summary>
    public sealed class VerticalScaleInfo : NotifyPropertyChangedBase
    {
        private Unit _unit;
        private double _min;
        private double _max;

        /// <summary>
        /// Constructor for the <see cref="VerticalScaleInfo"/>
        /// </summary>
        /// <param name="unit">Unit</param>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        public VerticalScaleInfo(Unit unit, double min, double max)
        {
            // Fields are set directly, so construction raises no PropertyChanged. Min and Max are
            // not checked against each other.
            _unit = unit;
            _min = min;
            _max = max;
        }

        /// <summary>
        /// Gets or sets the <see cref="Unit"/> for the vertical axis
        /// </summary>
        public Unit Unit
        {
            get { return _unit; }
            set
            {
                // Skips the notification when the value is unchanged, so bindings only refresh on
                // a real change.
                if (_unit == value)
                    return;

                _unit = value;
                OnPropertyChanged(nameof(Unit));
            }
        }

        /// <summary>
        /// Gets or sets the minimum value of the vertical axis
        /// </summary>
        public double Min
        {
            get { return _min; }
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN again
                // raises no second notification.
                if (_min.Equals(value))
                    return;

                _min = value;
                OnPropertyChanged(nameof(Min));
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the vertical axis
        /// </summary>
        public double Max
        {
            get { return _max; }
            set
            {
                // Same rule as Min: an equal value, including NaN over NaN, is ignored.
                if (_max.Equals(value))
                    return;

                _max = value;
                OnPropertyChanged(nameof(Max));
            }
        }
    }
}
