namespace VelleNix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelleNix.Units;

    // The reading types a logger hands over (downloaded or realtime). They are nested in Device, where the callers
    // name them (Device.ReadingValue ...); the rest of Device is in Device/.
    public partial class Device
    {
        /// <summary>The state of one channel's value in a reading (sent to the cloud as a byte).</summary>
        public enum ReadingStatus : byte
        {
            OK = 0,
            Normal = OK,
            Empty,
            NoSample,
            NoData,
            Error,
            ChannelError,
            ReadingError,
            Annotation,
            SecondsSinceLastReadingNegative,
        }

        /// <summary>Which setpoint a reading met.</summary>
        public enum ReadingAlarmThresholdType
        {
            HighLimit,
            LowLimit,
        }

        /// <summary>A setpoint a reading met: which one, its value and the unit of that value.</summary>
        [Serializable]
        public class ReadingAlarmThreshold
        {
            public ReadingAlarmThreshold(ReadingAlarmThresholdType type, double value, Unit unit)
            {
                Type = type;
                Value = value;
                Unit = unit;
            }

            public ReadingAlarmThresholdType Type { get; }

            public double Value { get; }

            public Unit Unit { get; }
        }

        /// <summary>One channel's value in a reading, in the channel's sensor unit.</summary>
        [Serializable]
        public class ReadingData
        {
            public ReadingData(double value, ReadingStatus status, string annotation = null)
            {
                Value = value;
                Status = status;
                Annotation = annotation;
            }

            public double Value { get; set; }

            public ReadingStatus Status { get; set; }

            public string Annotation { get; set; }

            /// <summary>The alarm setpoints this value met.</summary>
            public IEnumerable<ReadingAlarmThreshold> MetAlarmThresholds { get; set; } = new ReadingAlarmThreshold[0];
        }

        /// <summary>One reading of a logger: its time and a value per channel (null for a channel that was off).</summary>
        [Serializable]
        public class ReadingValue
        {
            public ReadingValue(IList<ReadingData> channelValues, DateTime timeStamp)
            {
                ChannelValues = channelValues;
                TimeStamp = timeStamp;
            }

            public DateTime TimeStamp { get; set; }

            public IList<ReadingData> ChannelValues { get; }

            /// <summary>The reading's number in its dataset, from 1.</summary>
            public int Number { get; set; }

            /// <summary>The raw bytes the logger sent for this reading (realtime readings).</summary>
            public byte[] Data { get; set; }
        }

        /// <summary>A logger's reading interval.</summary>
        [Serializable]
        public class ReadingRateInfo
        {
            public ReadingRateInfo(double seconds)
            {
                Seconds = seconds;
            }

            public double Seconds { get; }

            public override bool Equals(object obj) => obj is ReadingRateInfo r && r.Seconds == Seconds;

            public override int GetHashCode() => Seconds.GetHashCode();

            /// <summary>"250 ms", "10 s", "5 min", "2 h" or "1 d".</summary>
            public override string ToString()
            {
                if (Seconds < 1)
                    return string.Format("{0} ms", Seconds * 1000);
                if (Seconds < 60 || Seconds % 60 != 0)
                    return string.Format("{0} s", Seconds);
                if (Seconds < 3600 || Seconds % 3600 != 0)
                    return string.Format("{0} min", Seconds / 60);
                if (Seconds < 86400 || Seconds % 86400 != 0)
                    return string.Format("{0} h", Seconds / 3600);
                return string.Format("{0} d", Seconds / 86400);
            }
        }
    }
}
