namespace VelleNix.Channels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using VelleNix.Configuration;
    using VelleNix.Units;

    /// <summary>
    /// One measuring channel of a logger: what its sensor measures (<see cref="SensorUnit"/>), the unit it is shown in
    /// (<see cref="DisplayUnit"/>), its range and resolution, calibration (offset, gain), alarm and engineering unit settings.
    /// </summary>
    [Serializable]
    public class Channel : INotifyPropertyChanged
    {
        string name;
        bool enabled = true, visible = true;
        Unit displayUnit;

        public Channel(int number, string description, Unit sensorUnit, ValueRange sensorRange, double resolution)
        {
            Number = number;
            Description = description;
            SensorUnit = sensorUnit;
            SensorRange = sensorRange;
            Resolution = resolution;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>The channel's number on the logger, from 1.</summary>
        public int Number { get; set; }

        /// <summary>What the channel measures (e.g. "Temperature").</summary>
        public string Description { get; set; }

        /// <summary>The user's name for the channel.</summary>
        public string Name
        {
            get => name;
            set { name = value; OnPropertyChanged(nameof(Name)); }
        }

        public bool Nameable { get; set; } = true;

        public bool Enabled
        {
            get => enabled;
            set { enabled = value; OnPropertyChanged(nameof(Enabled)); }
        }

        public bool CanBeDisabled { get; set; }

        public bool Visible
        {
            get => visible;
            set { visible = value; OnPropertyChanged(nameof(Visible)); }
        }

        /// <summary>The unit the logger records in.</summary>
        public Unit SensorUnit { get; set; }

        /// <summary>The unit the channel is shown in; the sensor unit unless set.</summary>
        public Unit DisplayUnit
        {
            get => displayUnit ?? SensorUnit;
            set { displayUnit = value; OnPropertyChanged(nameof(DisplayUnit)); }
        }

        /// <summary>Lowest and highest reading of the sensor, in the sensor unit.</summary>
        public ValueRange SensorRange { get; set; }

        /// <summary>Full scale of the input a scaled channel reads (e.g. the voltage span of a pressure transducer).</summary>
        public double ReferenceRange { get; set; }

        /// <summary>The range a reading is shown over: the sensor range.</summary>
        public virtual ValueRange GetRange() => SensorRange;

        /// <summary>The smallest step of a reading, in the sensor unit.</summary>
        public double Resolution { get; set; }

        /// <summary>Rounds a value to the channel's resolution.</summary>
        public double Round(double value) => Resolution > 0 ? Math.Round(Math.Round(value / Resolution) * Resolution, 10) : value;

        /// <summary>Converts a reading in the sensor unit into the display unit.</summary>
        public virtual double ConvertToDisplayUnit(double value) => SensorUnit.Convert(value, DisplayUnit, SensorUnit.GetChannelUnitConversionArguments(DisplayUnit, this));

        /// <summary>Calibration kept by the logger: [0] offset, [1] gain (two-point channels), applied as value * gain + offset.</summary>
        public IList<double> Calibration { get; set; } = new List<double> { 0, 1 };

        public virtual bool HasThermocouple => this is IThermocoupleChannel;

        public bool HasRTD { get; set; }

        public RTDTypes RTDType { get; set; }

        public bool HasAlarmSettings => AlarmSettingsConfigParameter != null;

        public AlarmSettingsConfigParameter AlarmSettingsConfigParameter { get; set; }

        public AlarmSettings AlarmSettings => AlarmSettingsConfigParameter?.Settings;

        public bool HasEngineeringUnits => EngineeringUnitConfigParameter != null;

        public EngineeringUnitConfigParameter EngineeringUnitConfigParameter { get; set; }

        public EngineeringUnit EngineeringUnit
        {
            get => EngineeringUnitConfigParameter?.Unit;
            set
            {
                if (EngineeringUnitConfigParameter == null)
                    EngineeringUnitConfigParameter = new EngineeringUnitConfigParameter(SensorUnit);
                EngineeringUnitConfigParameter.Unit = value;
                OnPropertyChanged(nameof(EngineeringUnit));
            }
        }

        public bool IsEngineeringUnitEnabled { get; set; }
    }

    /// <summary>A channel that reads a thermocouple.</summary>
    public interface IThermocoupleChannel
    {
        ThermocoupleTypes ThermocoupleType { get; set; }
    }

    /// <summary>
    /// A thermocouple channel: the sensor reads millivolts (<see cref="TCMillivolts"/>), shown as a temperature of the set
    /// thermocouple type; the cold junction is the logger's ambient channel.
    /// </summary>
    [Serializable]
    public class ThermocoupleChannel : Channel, IThermocoupleChannel
    {
        ThermocoupleTypes thermocoupleType;

        public ThermocoupleChannel(int number, string description, ThermocoupleTypes type, double resolution)
            : base(number, description, TCMillivolts.Instance, null, resolution)
        {
            ThermocoupleType = type;
            DisplayUnit = TemperatureC.Instance;
        }

        public ThermocoupleTypes ThermocoupleType
        {
            get => thermocoupleType;
            set
            {
                thermocoupleType = value;
                var info = ThermocoupleInfo.GetThermocoupleInfo(value);
                TemperatureRange = new ValueRange(info.TemperatureRange.Minimum, info.TemperatureRange.Maximum);
                SensorRange = new ValueRange(info.MillivoltRange.Minimum, info.MillivoltRange.Maximum);
                OnPropertyChanged(nameof(ThermocoupleType));
            }
        }

        /// <summary>Temperatures (°C) the set type covers.</summary>
        public ValueRange TemperatureRange { get; private set; }

        /// <summary>A temperature type is shown over its temperatures, millivolts over the sensor range.</summary>
        public override ValueRange GetRange() => ThermocoupleType.IsTemperature() ? TemperatureRange : SensorRange;
    }
}
