/*
 * Holds one channel's calibration as an expected and an actual scale in a chosen unit, and derives
 * a linear gain and offset that map expected values onto actual ones. The constructor subscribes
 * to both scales, so any change to either one recomputes gain and offset. ConvertScaleUnit
 * rewrites all four scale bounds into a new unit. When going from temperature to thermocouple
 * voltage, it uses the stored thermocouple type and ambient temperature.
 */
namespace LORRIRIA.Wizards
{
    using VelleNix;
    using VelleNix.Configuration;
    using VelleNix.Units;
    using MTCommon;
    using MTCommon.Extensions;
    using LORRIRIA.Properties;
    using System;
    using System.ComponentModel;

    public class CalibrationSetting : NotifyPropertyChangedBase
    {
        private Unit _unit;
        private double _offset;
        /// <summary>
        /// A gain of 1 with an offset of 0 is the identity mapping until the scales are set.
        /// </summary>
        private double _gain = 1;
        private Scale _expectedScale = new Scale();
        private Scale _actualScale = new Scale();

        private ThermocoupleTypes _thermocoupleType;
        private double _ambientTemperature;
        private Temperature _ambientTemperatureUnit;

        public CalibrationSetting()
        {
            // The scale objects are created once and have no setters, so these subscriptions stay
            // attached for the setting's lifetime.
            _expectedScale.PropertyChanged += Scale_PropertyChanged;
            _actualScale.PropertyChanged += Scale_PropertyChanged;
        }

        public Unit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                OnPropertyChanged("Unit");
            }
        }

        public double Gain
        {
            get { return _gain; }
            set
            {
                _gain = value;
                OnPropertyChanged("Gain");
            }
        }

        public double Offset
        {
            get { return _offset; }
            set
            {
                _offset = value;
                OnPropertyChanged("Offset");
            }
        }

        public Scale ExpectedScale
        {
            get { return _expectedScale; }
        }

        public Scale ActualScale
        {
            get { return _actualScale; }
        }

        internal ThermocoupleTypes ThermocoupleType
        {
            get { return _thermocoupleType; }
            set { _thermocoupleType = value; }
        }

        /// <summary>
        /// Set and read by the input page and used in the thermocouple conversion in
        /// ConvertScaleUnit. Unlike the public properties, changes here raise no notification.
        /// </summary>
        internal double AmbientTemperature
        {
            get { return _ambientTemperature; }
            set { _ambientTemperature = value; }
        }

        internal Temperature AmbientTemperatureUnit
        {
            get { return _ambientTemperatureUnit; }
            set { _ambientTemperatureUnit = value; }
        }

        private void Scale_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CalculateGainOffset();
        }

        internal void ConvertScaleUnit(Unit toUnit)
        {
            // Converting to voltage from temperature
            if (_unit is Temperature && toUnit is VoltageTC)
            {
                Temperature from = _unit as Temperature;
                VoltageTC to = toUnit as VoltageTC;
                _expectedScale.Low = from.ConvertReadingToVoltage(_expectedScale.Low, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, to);
                _expectedScale.High = from.ConvertReadingToVoltage(_expectedScale.High, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, to);
                _actualScale.Low = from.ConvertReadingToVoltage(_actualScale.Low, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, to);
                _actualScale.High = from.ConvertReadingToVoltage(_actualScale.High, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, to);
            }
            else
            {
                // Other unit pairs use the unit's own conversion without ambient data.
                _expectedScale.Low = _unit.Convert(_expectedScale.Low, toUnit);
                _expectedScale.High = _unit.Convert(_expectedScale.High, toUnit);
                _actualScale.Low = _unit.Convert(_actualScale.Low, toUnit);
                _actualScale.High = _unit.Convert(_actualScale.High, toUnit);
            }

            Unit = toUnit;

            // Each bound written above can already trigger Scale_PropertyChanged while the scales
            // are only partly converted. This final call recomputes from all four bounds in the
            // new unit.
            CalculateGainOffset();
        }

        private void CalculateGainOffset()
        {
            // Example: expected 0..10 and actual 1..21 give a gain of 20/10 = 2 and an offset of
            // -2*0 + 1 = 1, so an expected 10 maps to 2*10 + 1 = 21. Equal expected bounds make
            // the double division produce infinity or NaN rather than throw.
            Gain = ((ActualScale.High - ActualScale.Low) / (ExpectedScale.High - ExpectedScale.Low)).Round(12);
            Offset = ((-Gain * ExpectedScale.Low) + ActualScale.Low).Round(12);
        }
    }
}
