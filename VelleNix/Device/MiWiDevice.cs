using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;

namespace VelleNix
{
    public enum enumDeviceOnlineStatus
    {
        Unknown,
        Online,
        Offline
    }

    /// <summary>The radio state a wireless logger last reported.</summary>
    public class MiWiWirelessStatus
    {
        public int RSSI { get; set; }
    }

    /// <summary>A wireless logger, heard through a <see cref="MiWiManager"/>; it is claimed by one interface at a time.</summary>
    public class MiWiDevice : Device
    {
        public enum enumOwner
        {
            None,
            Mine,
            Other
        }

        private readonly MiWiManager manager;
        private bool alarmTriggered;

        public event EventHandler<WirelessAlarmEventArgs> AlarmEventTriggered;

        public MiWiDevice(ModelInformation model, DeviceConfiguration config, CommStream stream, MiWiAddressStruct address, MiWiManager manager)
            : base(model, config, stream)
        {
            MyEndPointAddress = address;
            this.manager = manager;
        }

        public MiWiAddressStruct MyEndPointAddress { get; }

        public enumOwner BelongsTo => config.Owner == 0 ? enumOwner.None : manager != null && config.Owner == manager.MyAddress.LongAddress ? enumOwner.Mine : enumOwner.Other;

        public bool IsMine => BelongsTo == enumOwner.Mine;

        public enumDeviceOnlineStatus OnlineStatus { get; set; } = enumDeviceOnlineStatus.Unknown;

        /// <summary>Set once a configuration packet from the logger has arrived.</summary>
        public bool UpdatedConfiguration { get; set; }

        public MiWiWirelessStatus WirelessStatus { get; } = new MiWiWirelessStatus();

        /// <summary>Update rate setting (percent, 0 = slowest) to seconds between wireless updates: 600 s down to 10 s.</summary>
        public static int ConvertUpdatePercentageToSeconds(int percentage)
        {
            percentage = Math.Max(0, Math.Min(100, percentage));
            return (int)Math.Round(600 - (600 - 10) * percentage / 100.0);
        }

        /// <summary>Claims the logger for this interface (taking it from another one).</summary>
        public void Claim()
        {
            Run(() =>
            {
                config.Owner = manager.MyAddress.LongAddress;
                WriteConfiguration();
            });
        }

        /// <summary>Releases the logger, so another interface can claim it.</summary>
        public void Release()
        {
            Run(() =>
            {
                config.Owner = 0;
                WriteConfiguration();
            });
        }

        /// <summary>Raises the alarm when a reading goes past an enabled alarm setpoint of its channel, once until all are back within.</summary>
        protected override void OnRealtimeReadings(IList<ReadingValue> readings)
        {
            foreach (var reading in readings)
            {
                bool inAlarm = Channels.Select((c, i) => new { c.AlarmSettings, Value = i < reading.ChannelValues.Count ? reading.ChannelValues[i].Value : double.NaN })
                    .Any(a => a.AlarmSettings != null && a.AlarmSettings.Status.IsEnabled
                        && (a.AlarmSettings.Status.IsHighAlarmEnabled && a.Value > a.AlarmSettings.AlarmSetpoint.High
                            || a.AlarmSettings.Status.IsLowAlarmEnabled && a.Value < a.AlarmSettings.AlarmSetpoint.Low));
                if (inAlarm != alarmTriggered)
                {
                    alarmTriggered = inAlarm;
                    var e = new WirelessAlarmEventArgs(inAlarm, reading.TimeStamp.ToUniversalTime());
                    AlarmEventTriggered?.Invoke(this, e);
                    if (inAlarm)
                    {
                        RaiseDeviceAlarm(e);
                    }
                }
            }
        }
    }

    /// <summary>A wireless logger not heard for a while: kept with its last known state.</summary>
    public class MiWiDeviceOffline : MiWiDevice
    {
        public MiWiDeviceOffline(ModelInformation model, DeviceConfiguration config, MiWiAddressStruct address)
            : base(model, config, null, address, null)
        {
            OnlineStatus = enumDeviceOnlineStatus.Offline;
        }
    }

    /// <summary>A wireless board logger with a buzzer.</summary>
    public class BoardWMiWiDevice : MiWiDevice
    {
        public BoardWMiWiDevice(ModelInformation model, DeviceConfiguration config, CommStream stream, MiWiAddressStruct address, MiWiManager manager)
            : base(model, config, stream, address, manager)
        {
        }

        /// <summary>Sounds the buzzer for the given seconds, to find the logger.</summary>
        public void Beep(int seconds)
        {
            Run(() => Stream.Request(LoggerCommand.RadioMessage, new byte[] { 0x20, (byte)Math.Min(255, seconds) }));
        }
    }

    public class BoardWMiWiDeviceOffline : BoardWMiWiDevice
    {
        public BoardWMiWiDeviceOffline(ModelInformation model, DeviceConfiguration config, MiWiAddressStruct address)
            : base(model, config, null, address, null)
        {
            OnlineStatus = enumDeviceOnlineStatus.Offline;
        }
    }
}
