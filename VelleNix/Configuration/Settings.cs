namespace VelleNix.Configuration
{
    using System;

    /// <summary>A low and a high limit (alarm and trigger setpoints), in the channel's sensor unit.</summary>
    [Serializable]
    public class SetpointLimits
    {
        public double Low { get; set; }

        public double High { get; set; }
    }

    /// <summary>Which alarms a channel has enabled and which are active.</summary>
    [Serializable]
    public class AlarmStatus
    {
        public bool IsEnabled { get; set; }
        public bool IsActive { get; set; }
        public bool IsHighAlarmEnabled { get; set; }
        public bool IsLowAlarmEnabled { get; set; }
        public bool IsHighWarnEnabled { get; set; }
        public bool IsLowWarnEnabled { get; set; }
        public bool IsHighActive { get; set; }
        public bool IsLowActive { get; set; }
        public bool IsWarnActive { get; set; }
        public bool IsCumulativeDelayEnabled { get; set; }
        public bool AllowClear { get; set; }
    }

    /// <summary>A channel's alarm: setpoints, warning setpoints, the delay before it sounds, and its status.</summary>
    [Serializable]
    public class AlarmSettings
    {
        public SetpointLimits AlarmSetpoint { get; set; } = new SetpointLimits();

        public SetpointLimits WarnSetpoint { get; set; } = new SetpointLimits();

        public TimeSpan Delay { get; set; }

        public AlarmStatus Status { get; set; } = new AlarmStatus();
    }

    /// <summary>What starts and stops recording of a triggered logger.</summary>
    public enum TriggerMode
    {
        Off,
        HighLow,
        StartStop,
    }

    [Serializable]
    public class TriggerStatus
    {
        public TriggerMode TriggerMode { get; set; }
        public bool IsHighTriggerEnabled { get; set; }
        public bool IsLowTriggerEnabled { get; set; }
        public bool IsXAxisTriggerEnabled { get; set; }
        public bool IsYAxisTriggerEnabled { get; set; }
        public bool IsZAxisTriggerEnabled { get; set; }
        public bool FillMemoryOnFirstTrigger { get; set; }
    }

    /// <summary>A triggered logger's settings: setpoints (per axis for shock loggers) and the samples kept per trigger.</summary>
    [Serializable]
    public class TriggerSettings
    {
        public TriggerStatus Status { get; set; } = new TriggerStatus();
        public SetpointLimits Setpoint { get; set; } = new SetpointLimits();
        public SetpointLimits StartSetpoint { get; set; } = new SetpointLimits();
        public SetpointLimits StopSetpoint { get; set; } = new SetpointLimits();
        public SetpointLimits XAxis { get; set; } = new SetpointLimits();
        public SetpointLimits YAxis { get; set; } = new SetpointLimits();
        public SetpointLimits ZAxis { get; set; } = new SetpointLimits();
        public int Samples { get; set; }
    }

    /// <summary>Whether a channel shows engineering units, asks for them at start, or maps them in software.</summary>
    [Serializable]
    public class EngineeringUnitStatus
    {
        public bool Enabled { get; set; }
        public bool Prompt { get; set; }
        public bool SoftwareMapped { get; set; }
    }

    /// <summary>Size of a channel's reading in the logger's memory.</summary>
    public enum ChannelSize
    {
        Two = 2,
        Four = 4,
        Eight = 8,
    }
}
