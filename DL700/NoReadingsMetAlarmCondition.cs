using VelleNix;
using static VelleNix.Device;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORRIRIA
{
    /// <summary>
    /// A meteorological alarm condition that states that no new readings were logged
    /// since the specified time.
    /// </summary>
    [Serializable()]
    public class NoReadingsMetAlarmCondition : MetAlarmCondition
    {
        // Serialization constant
        private const string LastReadingTimeSerializationName = nameof(LastReadingTime);

        /// <summary>
        /// Stays default(DateTime) when the index is negative.
        /// </summary>
        private readonly DateTime _lastReadingTime;

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Object that holds all of the needed serialization data.</param>
        /// <param name="context">Context that holds the source and target serialization data.</param>
        public NoReadingsMetAlarmCondition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base constructor has already read the shared entries. This loop picks out only
            // LastReadingTime, and a missing entry leaves the default.
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                switch (entry.Name)
                {
                    case LastReadingTimeSerializationName:
                        _lastReadingTime = info.GetDateTime(entry.Name);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Creates a new instance of NoReadingsMetaAlarmCondition by using the specified
        /// dataset and last reading.
        /// </summary>
        /// <param name="dataset">The dataset to compare for matching against alarm conditions.</param>
        /// <param name="lastReadingIndex">The last reading to check.</param>
        public NoReadingsMetAlarmCondition(Dataset dataset, int lastReadingIndex) : base(dataset, lastReadingIndex)
        {
            // A negative index means no reading exists, so no time is recorded.
            if (this.LastReadingIndex >= 0)
            {
                _lastReadingTime = dataset.Readings[this.LastReadingIndex].TimeStamp;
            }
        }

        public DateTime LastReadingTime
        {
            get
            {
                return _lastReadingTime;
            }
        }

        /// <summary>
        /// Gets the description of this meteorological alarm condition by evaluating the
        /// defined condition against the specified reading.
        /// </summary>
        /// <returns>The description of this alarm condition.</returns>
        protected override string GetDescription()
        {
            // Without a reading, the text names only the device. Otherwise it also gives the time
            // of the last reading.
            if (this.LastReadingIndex < 0)
            {
                return string.Format(LORRIRIA.Properties.AlarmRuleRes.NoReadingsTriggerFormat, Dataset.Device.ToDisplayString());
            }
            else
            {
                return string.Format(LORRIRIA.Properties.AlarmRuleRes.NoReadingsTriggerTimeFormat, Dataset.Device.ToDisplayString(), this.LastReadingTime);
            }
        }

        /// <summary>
        /// Gets the time that this alarm condition would have triggered, which is always equal to 
        /// the current date and time.
        /// </summary>
        /// <returns>The time that the alarm condition triggered at (now).</returns>
        protected override DateTime GetTriggerTime()
        {
            // Always the current time, even when a reading exists. This is called from the base
            // constructor before _lastReadingTime is set, so it must not read that field.
            return DateTime.Now;
        }

        /// <summary>
        /// Gets the readings that compose this alarm condition.
        /// </summary>
        /// <returns>The readings that compose this alarm condition.</returns>
        protected override IEnumerable<ReadingData> GetReadings(ReadingValue reading)
        {
            // Every channel value of the reading receives the annotation.
            return reading.ChannelValues;
        }

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext" />) for this serialization.</param>
        /// <exception cref="T:System.Security.SecurityException">
        ///     The caller does not have the required permission.
        ///   </exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The name must match the case in the deserialization constructor.
            info.AddValue(LastReadingTimeSerializationName, LastReadingTime);
        }
    }
}
