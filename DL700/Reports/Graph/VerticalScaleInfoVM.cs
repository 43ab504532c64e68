/*
 * Keeps a graph's vertical scale (minimum, maximum and unit) in step with the unit picked from a
 * list, and converts the limits when the unit changes. Reads and writes go straight to the
 * VerticalScaleInfo passed in. _fromUnit, _fromMin and _fromMax hold a reference unit and the
 * limits that each conversion starts from. Choosing a unit through SelectedItem runs
 * UpdateUnitValues, which reassigns Min and Max with _isManuallyUpdating set so those setters
 * leave the reference values alone. Limits typed in by the user go through TryConvertValue and
 * UpdateDefaultUnit instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using MTCommon;
using VelleNix.Units;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Graph
{
    public sealed class VerticalScaleInfoVM : NotifyPropertyChangedBase, ISelectedItem<VelleNix.Units.Unit>
    {
        #region Fields

        private AxisInfo _axis;
        /// <summary>
        /// Reference unit for _fromMin and _fromMax; a unit change converts from these values
        /// rather than from the last converted limits, so rounding does not pile up over repeated
        /// switches.
        /// </summary>
        private Unit _fromUnit;
        private double _fromMin;
        private double _fromMax;
        private Unit _baseUnit;

        private readonly ObservableCollection<Unit> _availableUnits;
        private readonly VerticalScaleInfo _scale;

        /// <summary>
        /// True only while UpdateUnitValues assigns Min and Max; it tells TryConvertValue and
        /// UpdateDefaultUnit to leave the reference values untouched.
        /// </summary>
        private bool _isManuallyUpdating = false;

        #endregion

        #region Constructor

        public VerticalScaleInfoVM(VerticalScaleInfo scale, AxisInfo axis, IEnumerable<Unit> availableUnits)
        {
            _axis = axis;
            _baseUnit = _axis.BaseUnit;

            _fromUnit = scale.Unit;
            _scale = scale;

            _fromMin = scale.Min;
            _fromMax = scale.Max;

            _availableUnits = new ObservableCollection<Unit>(availableUnits);
        }

        #endregion

        #region Properties

        public string Title
        {
            get
            {
                string units = string.Empty;
                if (this.SelectedItem != null)
                {
                    units = SelectedItem.Label;
                }

                return "Messung Scale (" + UnitType.GetDescription() + " - " + units + ")";
            }
        }

        internal AxisInfo Axis
        {
            get { return _axis; }
        }

        public UnitType UnitType
        {
            get
            {
                if (_baseUnit != null)
                {
                    return _baseUnit.Type;
                }
                return default(UnitType);
            }
        }
        public double Min
        {
            get { return _scale.Min; }
            set
            {
                double newMin = value;
                // See TryConvertValue for details
                if (!TryConvertValue(newMin, ref _fromMin))
                {
                    // The typed value cannot be expressed in the reference unit, so the current
                    // scale and selected unit become the new reference; Min still returns the old
                    // limit here because _scale.Min is only set below.
                    UpdateDefaultUnit();
                }

                _scale.Min = value;
                // Unlike Max, Min then resets the reference to the new limit and the selected
                // unit, which replaces any value TryConvertValue just stored; during a conversion
                // the flag makes this a no-op.
                UpdateDefaultUnit();
                OnPropertyChanged("Min");
            }
        }

        public double Max
        {
            get { return _scale.Max; }
            set
            {
                double newMax = value;
                // See TryConvertValue for details
                if (!TryConvertValue(newMax, ref _fromMax))
                {
                    UpdateDefaultUnit();
                }

                _scale.Max = value;
                OnPropertyChanged("Max");
            }
        }
     
        private bool TryConvertValue(double value, ref double storedValue)
        {
            // Is this value being updated by a unit conversion? If so, don't update the default
            // values, especially when conversions don't have enough digits and precision
            // not to be incorrect.
            if (_isManuallyUpdating)
            {
                return true;
            }

            // Check if the conversion is allowed by the units
            var selectedUnit = SelectedItem;
            // The value arrives in the selected unit and is converted back into _fromUnit, so the
            // reference limits all stay in one unit.
            if (selectedUnit.AllConversionsEU().Contains(_fromUnit))
            {
                storedValue = selectedUnit.Convert(value, _fromUnit);
                return true;
            }
            else
            {
                // Units are not compatible, value hasn't been converted
                return false;
            }
        }

        private void UpdateDefaultUnit()
        {
            // Make sure we're not updating the values manually from a unit conversion
            if (!_isManuallyUpdating)
            {
                _fromMin = Min;
                _fromMax = Max;
                _fromUnit = SelectedItem;
            }
        }

        private void UpdateUnitValues()
        {
            var selectedValue = SelectedItem;
            // Make sure the units automatically updated from the combo box are allowed
            if (_fromUnit.AllConversionsEU().Contains(selectedValue))
            {
                // Prevent from updating the default unit while the graph is updating the unit
                _isManuallyUpdating = true;

                // Going through the setters raises change notifications; with the flag set, the
                // setters skip conversion. With a conversion factor of 2, a reference range of 0
                // to 50 becomes 0 to 100.
                this.Min = _fromUnit.Convert(_fromMin, selectedValue);
                this.Max = _fromUnit.Convert(_fromMax, selectedValue);

                _isManuallyUpdating = false;
            }
            else
            {
                // An incompatible unit becomes the new reference unit, and the old limits are kept
                // as they are.
                _fromUnit = selectedValue;
            }
        }
        #endregion

        #region ISelectedItem Members

        public VelleNix.Units.Unit SelectedItem
        {
            get { return _scale.Unit; }
            set
            {
                // No change, ignore.
                if (ReferenceEquals(_scale.Unit, value))
                {
                    return;
                }

                _scale.Unit = value;

                UpdateUnitValues();

                OnPropertyChanged("SelectedItem");
                OnPropertyChanged("Title");
            }
        }

        #endregion

        #region IItemsSource Members

        public ObservableCollection<Unit> Items
        {
            get { return _availableUnits; }
        }

        #endregion
    }
}
