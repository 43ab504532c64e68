namespace VelleNix
{
    using System;

    public partial class Device
    {
        /// <summary>Logger families that need special handling in the program.</summary>
        public enum SpecialDeviceType
        {
            None,
            TC,
            TC4,
            Thermocouple,
            ANDL,
            DL760,
        }

        /// <summary>What the logger's push button does.</summary>
        public enum DevicePushbuttonType
        {
            None,
            AlwaysEnabled,
            ConfigurableEnabledOrDisabled,
            Timed,
            RealTime,
        }

        /// <summary>What a logger can be armed for (waiting for its push button or trigger).</summary>
        [Flags]
        public enum DeviceArmingType
        {
            None = 0,
            Start = 1,
            Stop = 2,
        }

        /// <summary>What starts a triggered logger's recording.</summary>
        public enum DeviceTriggerType
        {
            None,
            HighLow,
            StartStop,
            ShockTrigger,
        }

        /// <summary>The alarm functions a model has.</summary>
        [Serializable]
        public class AlarmFeatures
        {
            public bool HasAlarm { get; set; }
            public bool HasAlarmWarning { get; set; }
            public bool HasAlarmDelay { get; set; }
            public bool HasCumulativeAlarmDelay { get; set; }
        }

        /// <summary>The trigger functions a model has.</summary>
        [Serializable]
        public class TriggerFeatures
        {
            public bool HasTrigger => TriggerType != DeviceTriggerType.None;
            public DeviceTriggerType TriggerType { get; set; }
            public bool HasTriggerCount { get; set; }
            public bool HasTriggerSampleCount { get; set; }

            /// <summary>True if the logger records only while triggered (its readings come in bursts).</summary>
            public bool TriggeredData { get; set; }
        }

        /// <summary>What a logger model can do; the program shows and enables its functions by these.</summary>
        [Serializable]
        public class DeviceFeatures
        {
            public SpecialDeviceType DeviceType { get; set; }
            public AlarmFeatures AlarmFeatures { get; set; } = new AlarmFeatures();
            public TriggerFeatures TriggerFeatures { get; set; } = new TriggerFeatures();
            public DevicePushbuttonType PushbuttonType { get; set; }
            public DeviceArmingType ArmingTypes { get; set; }
            public bool HasDisplay { get; set; }
            public bool HasWraparound { get; set; }
            public bool HasStopDate { get; set; }
            public bool HasPushButtonStart { get; set; }
            public bool HasPassword { get; set; }
            public bool HasPowerStatus { get; set; }
            public bool HasDualPowerSource { get; set; }
            public bool HasInternalClock { get; set; }
            public bool HasEngineeringUnits { get; set; }
            public bool HasChannelIndependentEngineeringUnits { get; set; }
            public bool HasConfigurableShockRecordingMode { get; set; }
            public bool HasTriggerEdge { get; set; }
            public bool HasTrigger => TriggerFeatures.HasTrigger;
            public bool HasCumulativeAlarmDelay => AlarmFeatures.HasCumulativeAlarmDelay;
            public bool RequiresCalibration { get; set; }
            public bool RequiresStopOnDownload { get; set; }
            public bool CanStopOnReading { get; set; }
            public bool CanPerformBatteryPassivationTest { get; set; }

            /// <summary>Longest start delay the logger accepts, in seconds.</summary>
            public double MaxStartDelayInterval { get; set; }
        }
    }

    public static class DeviceTriggerTypeExtensions
    {
        /// <summary>Loggers triggered by a level count their triggers; shock loggers record events instead.</summary>
        public static bool DisplaysTriggerCount(this Device.DeviceTriggerType type) => type == Device.DeviceTriggerType.HighLow || type == Device.DeviceTriggerType.StartStop;

        public static bool IsShock(this Device.DeviceTriggerType type) => type == Device.DeviceTriggerType.ShockTrigger;
    }

    /// <summary>
    /// A logger's model block, 16 bytes: model number (2 bytes), subtype (1 byte), firmware revision (major, minor), reserved;
    /// the first loggers' block of 4 bytes is read as far as it goes (the device parser tells them by the dump's length).
    /// </summary>
    [Serializable]
    public class ModelInformation
    {
        /// <summary>Protocols a firmware image can speak.</summary>
        [Flags]
        public enum DeviceProtocols
        {
            None = 0,
            USB = 1,
            Serial = 2,
            Wireless = 4,
            All = USB | Serial | Wireless,
        }

        public ModelInformation(byte[] bytes)
        {
            Bytes = new byte[Math.Max(16, bytes.Length)];
            bytes.CopyTo(Bytes, 0);
            Model = (Device.DeviceModel)BitConverter.ToUInt16(Bytes, 0);
            Subtype = Bytes[2];
            Revision = new Version(Bytes[3], Bytes[4]);
        }

        public ModelInformation(Device.DeviceModel model, uint subtype, Version revision)
            : this(new byte[] { (byte)(int)model, (byte)((int)model >> 8), (byte)subtype, (byte)revision.Major, (byte)revision.Minor })
        {
        }

        public byte[] Bytes { get; private set; }

        public Device.DeviceModel Model { get; }

        /// <summary>Model variant bits (sensor range, options).</summary>
        public uint Subtype { get; }

        public Version Revision { get; private set; }

        public void UpdateRevision(Version revision)
        {
            Revision = revision;
            Bytes[3] = (byte)revision.Major;
            Bytes[4] = (byte)revision.Minor;
        }
    }

    /// <summary>How a private label names one model: its default name and the function that names (and accepts) a device.</summary>
    public class DeviceLabelingInfo
    {
        readonly Func<Device, bool> label;

        public DeviceLabelingInfo(string defaultName, Func<Device, bool> label)
        {
            DefaultName = defaultName;
            this.label = label;
        }

        public string DefaultName { get; }

        /// <summary>Names the device; false if this label does not support it.</summary>
        public bool Label(Device device) => label(device);
    }
}
