namespace VelleNix.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using VelleNix.Units;

    /// <summary>The configuration blocks a logger keeps in its memory.</summary>
    public enum ConfigTypes
    {
        LifeTimeRuntime,
        LifeTimeMeasurementCount,
        BootCount,
        AwakeTime,
        EnhancedErrorCodeConfig,
        WirelessStatus,
        WirelessStatus1,
        AlarmSettings,
        EngineeringUnits,
    }

    /// <summary>
    /// One configuration block of a logger: the bytes read from or written to the logger, and the values they hold
    /// (little endian). <see cref="SetBytes"/> takes the logger's bytes; <see cref="UpdateBytes"/> writes the values back.
    /// </summary>
    [Serializable]
    public abstract class ConfigParameter
    {
        protected ConfigParameter(ConfigTypes type, int length)
        {
            Type = type;
            Bytes = new byte[length];
        }

        public ConfigTypes Type { get; }

        public byte[] Bytes { get; protected set; }

        public void SetBytes(byte[] bytes)
        {
            Bytes = (byte[])bytes.Clone();
            Parse();
        }

        protected abstract void Parse();

        public abstract void UpdateBytes();
    }

    /// <summary>The configuration blocks of a logger by type; a block the logger does not have reads as null.</summary>
    [Serializable]
    public class ConfigParameterCollection : Dictionary<ConfigTypes, ConfigParameter>
    {
        public new ConfigParameter this[ConfigTypes type]
        {
            get => TryGetValue(type, out var p) ? p : null;
            set => base[type] = value;
        }

        public void Add(ConfigParameter parameter) => base[parameter.Type] = parameter;
    }

    [Serializable]
    public class UInt32ConfigParameter : ConfigParameter
    {
        public UInt32ConfigParameter(ConfigTypes type) : base(type, 4) { }

        public uint Value { get; set; }

        protected override void Parse() => Value = BitConverter.ToUInt32(Bytes, 0);

        public override void UpdateBytes() => Bytes = BitConverter.GetBytes(Value);
    }

    [Serializable]
    public class UInt16ConfigParameter : ConfigParameter
    {
        public UInt16ConfigParameter(ConfigTypes type) : base(type, 2) { }

        public ushort Value { get; set; }

        protected override void Parse() => Value = BitConverter.ToUInt16(Bytes, 0);

        public override void UpdateBytes() => Bytes = BitConverter.GetBytes(Value);
    }

    /// <summary>Seconds the logger has run in its life.</summary>
    [Serializable]
    public class UpTimeConfigParameter : UInt32ConfigParameter
    {
        public UpTimeConfigParameter() : base(ConfigTypes.LifeTimeRuntime) { }

        public TimeSpan UpTime => TimeSpan.FromSeconds(Value);
    }

    /// <summary>Readings the logger has taken in its life.</summary>
    [Serializable]
    public class TotalMeasurementsConfigParameter : UInt32ConfigParameter
    {
        public TotalMeasurementsConfigParameter() : base(ConfigTypes.LifeTimeMeasurementCount) { }

        public uint TotalMeasurements => Value;
    }

    /// <summary>Times the logger has started up.</summary>
    [Serializable]
    public class BootCountConfigParameter : UInt32ConfigParameter
    {
        public BootCountConfigParameter() : base(ConfigTypes.BootCount) { }

        public uint BootCounts => Value;
    }

    /// <summary>Seconds the logger's processor has been awake.</summary>
    [Serializable]
    public class AwakeTimeConfigParameter : UInt32ConfigParameter
    {
        public AwakeTimeConfigParameter() : base(ConfigTypes.AwakeTime) { }

        public TimeSpan AwakeTime => TimeSpan.FromSeconds(Value);
    }

    /// <summary>Wireless logger's link settings: seconds between its realtime updates (2 bytes).</summary>
    [Serializable]
    public class MiWiWirelessStatusConfigParameter : UInt16ConfigParameter
    {
        public MiWiWirelessStatusConfigParameter(ConfigTypes type = ConfigTypes.WirelessStatus1) : base(type) { }

        public int SlowUpdateInterval
        {
            get => Value;
            set => Value = (ushort)value;
        }
    }

    /// <summary>Wireless status of a BoardW logger.</summary>
    [Serializable]
    public class MiWiBoardWWirelessStatusConfigParameter : MiWiWirelessStatusConfigParameter
    {
        public MiWiBoardWWirelessStatusConfigParameter() : base(ConfigTypes.WirelessStatus) { }
    }

    /// <summary>
    /// A channel's alarm block: flags (enabled, high, low, high warning, low warning, cumulative delay), delay seconds,
    /// alarm low/high and warning low/high as doubles.
    /// </summary>
    [Serializable]
    public class AlarmSettingsConfigParameter : ConfigParameter
    {
        public AlarmSettingsConfigParameter() : base(ConfigTypes.AlarmSettings, 38) { }

        public AlarmSettings Settings { get; set; } = new AlarmSettings();

        /// <summary>Setpoints are kept in the channel's sensor unit; BoardW loggers keep them in the display unit.</summary>
        public virtual bool UsesDisplayUnit => false;

        protected override void Parse()
        {
            ushort flags = BitConverter.ToUInt16(Bytes, 0);
            var st = Settings.Status;
            st.IsEnabled = (flags & 1) != 0;
            st.IsHighAlarmEnabled = (flags & 2) != 0;
            st.IsLowAlarmEnabled = (flags & 4) != 0;
            st.IsHighWarnEnabled = (flags & 8) != 0;
            st.IsLowWarnEnabled = (flags & 16) != 0;
            st.IsCumulativeDelayEnabled = (flags & 32) != 0;
            Settings.Delay = TimeSpan.FromSeconds(BitConverter.ToUInt32(Bytes, 2));
            Settings.AlarmSetpoint.Low = BitConverter.ToDouble(Bytes, 6);
            Settings.AlarmSetpoint.High = BitConverter.ToDouble(Bytes, 14);
            Settings.WarnSetpoint.Low = BitConverter.ToDouble(Bytes, 22);
            Settings.WarnSetpoint.High = BitConverter.ToDouble(Bytes, 30);
        }

        public override void UpdateBytes()
        {
            var st = Settings.Status;
            int flags = (st.IsEnabled ? 1 : 0) | (st.IsHighAlarmEnabled ? 2 : 0) | (st.IsLowAlarmEnabled ? 4 : 0) | (st.IsHighWarnEnabled ? 8 : 0)
                | (st.IsLowWarnEnabled ? 16 : 0) | (st.IsCumulativeDelayEnabled ? 32 : 0);
            var bytes = new List<byte>(BitConverter.GetBytes((ushort)flags));
            bytes.AddRange(BitConverter.GetBytes((uint)Settings.Delay.TotalSeconds));
            foreach (var v in new[] { Settings.AlarmSetpoint.Low, Settings.AlarmSetpoint.High, Settings.WarnSetpoint.Low, Settings.WarnSetpoint.High })
                bytes.AddRange(BitConverter.GetBytes(v));
            Bytes = bytes.ToArray();
        }
    }

    /// <summary>Alarm block of a BoardW logger (setpoints in the display unit).</summary>
    [Serializable]
    public class BoardWAlarmSettingsParameter : AlarmSettingsConfigParameter
    {
        public override bool UsesDisplayUnit => true;
    }

    /// <summary>A channel's engineering unit block: reference low/high, engineering low/high (doubles), then the label and description (UTF-8, NUL separated).</summary>
    [Serializable]
    public class EngineeringUnitConfigParameter : ConfigParameter
    {
        readonly Unit referenceUnit;

        public EngineeringUnitConfigParameter(Unit referenceUnit) : base(ConfigTypes.EngineeringUnits, 32)
        {
            this.referenceUnit = referenceUnit;
            Unit = new EngineeringUnit(referenceUnit, false);
        }

        public EngineeringUnit Unit { get; set; }

        protected override void Parse()
        {
            Unit = new EngineeringUnit(referenceUnit, false);
            Unit.ReferenceUnitScale = new Scale(BitConverter.ToDouble(Bytes, 0), BitConverter.ToDouble(Bytes, 8));
            Unit.EngineeringUnitScale = new Scale(BitConverter.ToDouble(Bytes, 16), BitConverter.ToDouble(Bytes, 24));
            var texts = Encoding.UTF8.GetString(Bytes, 32, Bytes.Length - 32).Split('\0');
            Unit.Label = texts[0];
            Unit.Description = texts.Length > 1 ? texts[1] : texts[0];
        }

        public override void UpdateBytes()
        {
            var bytes = new List<byte>();
            foreach (var v in new[] { Unit.ReferenceUnitScale.Low, Unit.ReferenceUnitScale.High, Unit.EngineeringUnitScale.Low, Unit.EngineeringUnitScale.High })
                bytes.AddRange(BitConverter.GetBytes(v));
            bytes.AddRange(Encoding.UTF8.GetBytes(Unit.Label + "\0" + Unit.Description));
            Bytes = bytes.ToArray();
        }
    }

    /// <summary>A logger's power state: battery left, wall power, and whether it was reset (power lost) while running.</summary>
    [Serializable]
    public class PowerStatus
    {
        public int BatteryLife { get; set; }

        public bool WallPower { get; set; }

        public bool ResetWhileLogging { get; set; }

        public bool ResetWhileDelayStart { get; set; }

        /// <summary>The error code the logger recorded at its last fault (0: none).</summary>
        [Serializable]
        public class EnhancedErrorCodeConfigParameter : UInt16ConfigParameter
        {
            public EnhancedErrorCodeConfigParameter() : base(ConfigTypes.EnhancedErrorCodeConfig) { }

            public override string ToString() => Value == 0 ? "None" : string.Format("0x{0:X4}", Value);
        }
    }
}
