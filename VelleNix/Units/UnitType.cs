namespace VelleNix.Units
{
    using System.ComponentModel;

    /// <summary>
    /// The kind of quantity a unit measures. Units of one type convert into each other.
    /// </summary>
    public enum UnitType
    {
        Undefined = 0,
        [Description("Temperature")]
        Temperature,
        Temperature2,
        TemperatureResistance,
        Thermocouple,
        Humidity,
        AbsolutePressure,
        GaugePressure,
        Air_Pressure,
        Differential_Pressure,
        CAPressure,
        NonCAPressure,
        Pressure,
        Gauge,
        CO2,
        [Description("Current")]
        Current,
        [Description("Voltage")]
        Voltage,
        PotentialDifference,
        [Description("Pulses")]
        Pulses,
        State,
        Boolean,
        Acceleration,
        Ph,
        PhVoltage,
        WaterLevel,
        Percent,
        ChannelNames,
        SingleDefinitionType,
        Rate,
        Count,
        Mass,
        Volume,
        Distance,
        Energy,
        Velocity,
        Viscosity,
        Salinity,
        Conductivity,
        FlowMass,
        FlowVolume,
        MassPerVolume,
        VolumePerMass,
        Lethality,
        Time,
        RSSI,
        // names older versions use for the same kinds (described alike, so the unit preferences find them)
        [Description("Temperature")]
        Temp = Temperature,
        [Description("Voltage")]
        Volt = Voltage,
        [Description("Pulses")]
        Pulse = Pulses,
        [Description("Current")]
        ElectricalCurrent = Current,
    }
}
