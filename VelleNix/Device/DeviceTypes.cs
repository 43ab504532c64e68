using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VelleNix
{
    public abstract partial class Device
    {
        /// <summary>The reading rates a logger can be set to.</summary>
        private static readonly ReadingRateInfo[] StandardReadingRates =
            new double[] { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200 }.Select(s => new ReadingRateInfo(s)).ToArray();

        /// <summary>Readings a device passes on while downloading in realtime: the ones taken and the ones left out.</summary>
        public sealed class DownloadArgs : EventArgs
        {
            public DownloadArgs(IList<ReadingValue> acceptedReadings, IList<ReadingValue> ignoredReadings)
            {
                AcceptedReadings = acceptedReadings;
                IgnoredReadings = ignoredReadings;
            }

            public IList<ReadingValue> AcceptedReadings { get; }

            public IList<ReadingValue> IgnoredReadings { get; }
        }
    }

    /// <summary>The state of the exchange with a device.</summary>
    public enum DeviceStatus
    {
        Ready,
        Busy,
        Error,
        Offline
    }

    [Flags]
    public enum DeviceOptions
    {
        None = 0,
        /// <summary>Errors of the device are not reported to the user.</summary>
        Quiet = 1
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(DeviceStatus oldStatus, DeviceStatus status)
        {
            OldStatus = oldStatus;
            Status = status;
        }

        public DeviceStatus OldStatus { get; }

        public DeviceStatus Status { get; }
    }

    public class RealTimeReadingsRetrievedEventArgs : EventArgs
    {
        public RealTimeReadingsRetrievedEventArgs(IList<Device.ReadingValue> readings)
        {
            Readings = readings;
        }

        public IList<Device.ReadingValue> Readings { get; }
    }

    public class DownloadCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly Dataset result;

        public DownloadCompletedEventArgs(Dataset result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            this.result = result;
        }

        public Dataset Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return result;
            }
        }
    }

    /// <summary>An alarm (or its arming) reported by a logger.</summary>
    public class WirelessAlarmEventArgs : EventArgs
    {
        public WirelessAlarmEventArgs(bool triggered, DateTime alarmTimeUTC)
        {
            Triggered = triggered;
            AlarmTimeUTC = alarmTimeUTC;
        }

        public bool Triggered { get; }

        public DateTime AlarmTimeUTC { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; }
    }

    /// <summary>Thrown when an attached logger is of a model the program does not support.</summary>
    public class DeviceNotSupportedException : Exception
    {
        public DeviceNotSupportedException(string message, ModelInformation modelInformation)
            : base(message)
        {
            ModelInformation = modelInformation;
        }

        public ModelInformation ModelInformation { get; }
    }

    /// <summary>Thrown when an attached logger is of a supported model but a firmware revision the program does not support.</summary>
    public class DeviceRevisionNotSupportedException : DeviceNotSupportedException
    {
        public DeviceRevisionNotSupportedException(string message, ModelInformation modelInformation)
            : base(message, modelInformation)
        {
        }
    }
}

namespace VelleNix
{
    public enum TriggerEdge
    {
        Rising,
        Falling
    }

    /// <summary>State flags the logger reports besides its status.</summary>
    public class DeviceStatusFlags
    {
        public TriggerEdge TriggerEdge { get; set; }
    }

    /// <summary>What the cloud knows of a device: the dataset it keeps its realtime readings under.</summary>
    public class DeviceCloudInfo
    {
        public Guid? LeadScreenUID { get; set; }
    }
}
