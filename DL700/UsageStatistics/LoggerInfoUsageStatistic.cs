/*
 * Accumulates per-model usage counts for a logger in an XML-serializable record. The scalar
 * counters are written as XML attributes, while ReadingCount, the two ItemVoter properties and
 * ChannelStats become child elements. UpdateInfoStart is the method that changes the record. On
 * each call it inspects the device being started and increments every feature counter whose
 * feature is both supported and switched on. It also raises one start-type counter when the type
 * matches a known case and passes thermocouple type and reading rate strings to the ItemVoter
 * instances. The constructor must have run first so those instances are not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// Counters are plain ints raised in place by UpdateInfoStart, and nothing in that method
    /// resets them, so a record keeps growing until the object is replaced.
    /// </summary>
    [Serializable]
    public class LoggerInfoUsageStatistic
    {
        /// <summary>
        /// The parameterless constructor serves XmlSerializer, which needs one. It also pre-creates
        /// the nested objects so UpdateInfoStart can call AddOrUpdate without null checks.
        /// </summary>
        public LoggerInfoUsageStatistic()
        {
            ReadingCount = new ChannelInfoUsageStatistic();
            TCType = new ItemVoter();
            ReadingRate = new ItemVoter();
            ChannelStats = new List<ChannelInfoUsageStatistic>();
        }

        #region Stats
        /// <summary>
        /// this is an int that represents the model
        /// </summary>
        [XmlAttribute("Model")]
        public int Model { get; set; }

        /// <summary>
        /// ConnectionCount
        /// </summary>
        [XmlAttribute("ConnectionCount")]
        public int ConnectionCount { get; set; }

        /// <summary>
        /// ErrorCount
        /// </summary>
        [XmlAttribute("ErrorCount")]
        public int ErrorCount { get; set; }

        /// <summary>
        /// FullStartCount
        /// </summary>
        [XmlAttribute("FullStartCount")]
        public int FullStartCount { get; set; }

        /// <summary>
        /// BatchStartCount
        /// </summary>
        [XmlAttribute("BatchStartCount")]
        public int BatchStartCount { get; set; }

        /// <summary>
        /// QuickStartCount
        /// </summary>
        [XmlAttribute("QuickStartCount")]
        public int QuickStartCount { get; set; }

        /// <summary>
        /// RealTimeStartCount
        /// </summary>
        [XmlAttribute("RealTimeStartCount")]
        public int RealTimeStartCount { get; set; }

        /// <summary>
        /// Unlike the start counters, StopCount, DownloadCount, ResetCount and TotalRealtimePoints
        /// are not touched by UpdateInfoStart and change only through their setters.
        /// </summary>
        [XmlAttribute("StopCount")]
        public int StopCount { get; set; }

        /// <summary>
        /// DownloadCount
        /// </summary>
        [XmlAttribute("DownloadCount")]
        public int DownloadCount { get; set; }

        /// <summary>
        /// ResetCount
        /// </summary>
        [XmlAttribute("ResetCount")]
        public int ResetCount { get; set; }

        /// <summary>
        /// TotalRealtimePoints
        /// </summary>
        [XmlAttribute("TotalRealtimePoints")]
        public int TotalRealtimePoints { get; set; }

        //info start stats-----------------------------
        /// <summary>
        /// WrapStarts
        /// </summary>
        [XmlAttribute("WrapStarts")]
        public int WrapStarts { get; set; }

        /// <summary>
        /// PushbuttonStarts
        /// </summary>
        [XmlAttribute("PushbuttonStarts")]
        public int PushbuttonStarts { get; set; }

        /// <summary>
        /// DelayStarts
        /// </summary>
        [XmlAttribute("DelayStarts")]
        public int DelayStarts { get; set; }

        /// <summary>
        /// DelayStops
        /// </summary>
        [XmlAttribute("DelayStops")]
        public int DelayStops { get; set; }

        /// <summary>
        /// TriggerStarts
        /// </summary>
        [XmlAttribute("TriggerStarts")]
        public int TriggerStarts { get; set; }

        /// <summary>
        /// AlarmStarts
        /// </summary>
        [XmlAttribute("AlarmStarts")]
        public int AlarmStarts { get; set; }

        /// <summary>
        /// PasswordStarts
        /// </summary>
        [XmlAttribute("PasswordStarts")]
        public int PasswordStarts { get; set; }

        /// <summary>
        /// ReadingCount
        /// </summary>
        public ChannelInfoUsageStatistic ReadingCount { get; set; }

        /// <summary>
        /// TCType
        /// </summary>
        public ItemVoter TCType { get; set; }

        /// <summary>
        /// ReadingRate
        /// </summary>
        public ItemVoter ReadingRate { get; set; }

        /// <summary>
        /// ChannelStats
        /// </summary>
        public List<ChannelInfoUsageStatistic> ChannelStats { get; set; }
        #endregion

        /// <summary>
        /// Update the statistics collected when starting a logger
        /// </summary>
        public void UpdateInfoStart(VelleNix.Device sender, UsageStatistics.StartType type)
        {
            #region Start Features Collection
            // Each check below is independent, so one start can raise several counters. A feature
            // counts only when the device reports support for it and the setting is on.
            if (sender.Features.HasWraparound && sender.IsWrapEnabled)
            {
                WrapStarts++;
            }
            if (sender.Features.HasPushButtonStart && sender.IsPushbuttonEnabled)
            {
                PushbuttonStarts++;
            }
            // A start more than two minutes in the future counts as delayed. With the start set 5
            // minutes ahead the test is true, and with it 1 minute ahead it is false. Converting
            // to UTC puts both sides in one time base.
            if (sender.StartDate.ToUniversalTime() > DateTime.UtcNow.AddMinutes(2))
            {
                DelayStarts++;
            }

            // Any stop date later than VelleNix.Extensions.MTEPOCH counts as a delayed stop.
            if (sender.Features.HasStopDate && sender.StopDate > VelleNix.Extensions.MTEPOCH)
            {
                DelayStops++;
            }

            if (sender.Features.HasPassword && sender.IsPasswordSet)
            {
                PasswordStarts++;
            }

            // Any stops at the first matching channel, and the && ensures AlarmSettings is read
            // only for channels that have it.
            if (sender.Channels.Any(a => a.HasAlarmSettings && a.AlarmSettings.Status.IsEnabled))
            {
                AlarmStarts++;
            }

            // Counted once per start if at least one of the five trigger flags is on, however many
            // are enabled.
            if (sender.Features.TriggerFeatures.HasTrigger)
            {
                if (sender.TriggerSettings.Status.IsHighTriggerEnabled ||
                    sender.TriggerSettings.Status.IsLowTriggerEnabled ||
                    sender.TriggerSettings.Status.IsXAxisTriggerEnabled ||
                    sender.TriggerSettings.Status.IsYAxisTriggerEnabled ||
                    sender.TriggerSettings.Status.IsZAxisTriggerEnabled)
                {
                    TriggerStarts++;
                }
            }
            #endregion

            // Start types without a case here change no start-type counter.
            switch (type)
            {
                case UsageStatistics.StartType.FullStart:
                    FullStartCount++;
                    break;
                case UsageStatistics.StartType.BatchStart:
                    BatchStartCount++;
                    break;
                case UsageStatistics.StartType.QuickStart:
                    QuickStartCount++;
                    break;
                case UsageStatistics.StartType.RealTimeStart:
                    RealTimeStartCount++;
                    break;
            }

            // Thermocouple type is recorded only for TC devices, keyed by the string form of the
            // value.
            if (sender.Features.DeviceType == VelleNix.Device.SpecialDeviceType.TC)
            {
                TCType.AddOrUpdate(sender.ThermocoupleType.ToString());
            }

            // Every start records the reading rate, keyed by the string form of its Seconds value.
            ReadingRate.AddOrUpdate(sender.ReadingRate.Seconds.ToString());
        }
    }
}
