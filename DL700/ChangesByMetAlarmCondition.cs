/*
 * Records an alarm met on the change between two consecutive readings of one channel. It keeps the
 * earlier and later readings, already converted into the alarm unit, with their timestamps. It
 * builds a description from them and writes and reads them by name so the condition can be
 * serialized and restored.
 */
using System;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    [Serializable]
    public class ChangesByMetAlarmCondition : ReadingValueMetAlarmCondition
    {
        /// <summary>
        /// These strings are the stored entry names; the constructor and GetObjectData must use the
        /// same values, and renaming one stops older stored data from restoring that field.
        /// </summary>
        private const string ReadingBeforeSerializationName = "ReadingBefore";
        private const string TimeBeforeSerializationName = "TimeBefore";
        private const string ReadingAfterSerializationName = "ReadingAfter";
        private const string TimeAfterSerializationName = "TimerAfter";

        private readonly double _readingBefore;
        private readonly DateTime _timeBefore;
        private readonly double _readingAfter;
        private readonly DateTime _timeAfter;

        /// <summary>
        /// Unknown entry names are skipped, and any of the four entries that is absent keeps its
        /// default, 0 or DateTime.MinValue.
        /// </summary>
        public ChangesByMetAlarmCondition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // get values
            foreach (var entry in info)
            {
                switch (entry.Name)
                {
                    case ReadingBeforeSerializationName:
                        _readingBefore = info.GetDouble(entry.Name);
                        break;

                    case TimeBeforeSerializationName:
                        _timeBefore = info.GetDateTime(entry.Name);
                        break;

                    case ReadingAfterSerializationName:
                        _readingAfter = info.GetDouble(entry.Name);
                        break;

                    case TimeAfterSerializationName:
                        _timeAfter = info.GetDateTime(entry.Name);
                        break;
                }
            }
        }

        /// <summary>
        /// The base constructor runs first and sets Dataset and LastReadingIndex; LastReadingIndex
        /// must be at least 1 because the previous reading is read too. Example: LastReadingIndex 5
        /// stores reading 4 as before and reading 5 as after.
        /// </summary>
        public ChangesByMetAlarmCondition(Dataset dataset, int lastReadingIndex, int channelIndex, VelleNix.Units.Unit alarmUnit)
            : base(dataset, lastReadingIndex, channelIndex, alarmUnit)
        {
            _timeBefore = Dataset.Readings[LastReadingIndex - 1].TimeStamp;
            _readingBefore = ConvertReadingToAlarmUnit(LastReadingIndex - 1);

            _timeAfter = Dataset.Readings[LastReadingIndex].TimeStamp;
            _readingAfter = ConvertReadingToAlarmUnit(LastReadingIndex);
        }

        public double ReadingBefore
        {
            get { return _readingBefore; }
        }

        public DateTime TimeBefore
        {
            get { return _timeBefore; }
        }

        public double ReadingAfter
        {
            get { return _readingAfter; }
        }

        public DateTime TimeAfter
        {
            get { return _timeAfter; }
        }

        /// <summary>
        /// Builds the alarm rule description in the form of "Changes by x° C, between 72.5° F at 12:00 AM and 74° F at 1:00 AM."
        /// </summary>
        /// <returns></returns>
        protected override string GetDescription()
        {
            // Placeholders map as {0} channel description, {1} device text, {2} earlier reading,
            // {3} unit label, {4} earlier time, {5} later reading, {6} later time, so the resource
            // format must use these positions.
            return String.Format(AlarmRuleRes.ChangesByTriggerDescFormat,
                                 Dataset.Device.Channels[ChannelIndex].Description,
                                 Dataset.Device.ToDisplayString(), 
                                 ReadingBefore, 
                                 AlarmUnit.Label, 
                                 TimeBefore,
                                 ReadingAfter, 
                                 TimeAfter);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the four values under the same names the
            // deserialization constructor switches on.
            base.GetObjectData(info, context);
            info.AddValue(ReadingBeforeSerializationName, ReadingBefore);
            info.AddValue(TimeBeforeSerializationName, TimeBefore);
            info.AddValue(ReadingAfterSerializationName, ReadingAfter);
            info.AddValue(TimeAfterSerializationName, TimeAfter);
        }
    }
}
