/*
 * Records an alarm raised when one channel's readings met a threshold, keeping the first and last
 * matching readings in the alarm unit together with their timestamps. These values are taken from
 * the dataset at construction and held in readonly fields, so later changes to the dataset do not
 * alter them. GetObjectData and the serialization constructor write and read the same five named
 * entries after the base class state. GetDescription builds the display text from the captured
 * values.
 */
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Properties;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace LORRIRIA
{
    [Serializable]
    public class ThresholdMetAlarmCondition : ReadingValueMetAlarmCondition
    {
        /// <summary>
        /// These entry names are shared by GetObjectData and the serialization constructor;
        /// renaming one stops data saved under the old name from being read back.
        /// </summary>
        private const string FirstTimeSerializationName = "FirstTime";
        private const string FirstReadingSerializationName = "FirstReading";
        private const string LastTimeSerializationName = "LastTime";
        private const string LastReadingSerializationName = "LastReading";
        private const string FirstReadingIndexSerializationName = "FirstReadingIndex";

        private readonly DateTime _firstTime;
        private readonly Double _firstReading;
        private readonly DateTime _lastTime;
        private readonly Double _lastReading;
        private readonly Int32 _firstReadingIndex;

        /// <summary>
        /// Looping over the entries, instead of fetching each by name, leaves a field at its
        /// default when its entry is missing rather than throwing. Unknown entries, such as those
        /// written by the base class, are skipped.
        /// </summary>
        public ThresholdMetAlarmCondition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            foreach (var entry in info)
            {
                switch (entry.Name)
                {
                    case FirstTimeSerializationName:
                        this._firstTime = info.GetDateTime(entry.Name);
                        break;

                    case FirstReadingSerializationName:
                        this._firstReading = info.GetDouble(entry.Name);
                        break;

                    case LastTimeSerializationName:
                        this._lastTime = info.GetDateTime(entry.Name);
                        break;

                    case LastReadingSerializationName:
                        this._lastReading = info.GetDouble(entry.Name);
                        break;

                    case FirstReadingIndexSerializationName:
                        this._firstReadingIndex = info.GetInt32(entry.Name);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// firstReadingIndex is where the threshold was first met, and lastReadingIndex is the
        /// latest matching reading; both must be valid indexes into dataset.Readings. Each reading
        /// is converted with ConvertReadingToAlarmUnit, so the numbers in the description match
        /// AlarmUnit.Label.
        /// </summary>
        public ThresholdMetAlarmCondition(Dataset dataset, Int32 lastReadingIndex, Int32 channelIndex,
            Unit alarmUnit, Int32 firstReadingIndex)
            : base(dataset, lastReadingIndex, channelIndex, alarmUnit)
        {
            this._firstReadingIndex = firstReadingIndex;
            this._firstTime = dataset.Readings[firstReadingIndex].TimeStamp;
            this._firstReading = ConvertReadingToAlarmUnit(firstReadingIndex);
            this._lastTime = Dataset.Readings[LastReadingIndex].TimeStamp;
            this._lastReading = ConvertReadingToAlarmUnit(LastReadingIndex);
        }

        public DateTime FirstTime { get { return _firstTime; } }

        public Double FirstReading { get { return _firstReading; } }

        public DateTime LastTime { get { return _lastTime; } }

        public Double LastReading { get { return _lastReading; } }

        protected override String GetDescription()
        {
            var description = new StringBuilder();

            description.AppendFormat(AlarmRuleRes.ThresholdTriggerDescFormat, Dataset.Device.Channels[ChannelIndex].Description,
                Dataset.Device.ToDisplayString(), FirstReading, AlarmUnit.Label, FirstTime);

            // When the threshold was met at a single reading, first and last are the same, so only
            // the first sentence is written. For example, first index 10 and last index 14 append
            // the last reading and time after a space.
            if (LastReadingIndex != _firstReadingIndex)
            {
                description.Append(' ');

                description.AppendFormat(AlarmRuleRes.ThresholdTriggerLastTimeFormat, LastReading, AlarmUnit.Label, LastTime);
            }

            return description.ToString();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the five entries read back by the serialization
            // constructor.
            base.GetObjectData(info, context);

            info.AddValue(FirstTimeSerializationName, FirstTime);

            info.AddValue(FirstReadingSerializationName, FirstReading);

            info.AddValue(LastTimeSerializationName, LastTime);

            info.AddValue(LastReadingSerializationName, LastReading);

            info.AddValue(FirstReadingIndexSerializationName, this._firstReadingIndex);
        }
    }
}
