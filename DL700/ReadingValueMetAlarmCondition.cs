/*
 * Defines an alarm condition tied to a single dataset channel and a unit in which that channel is
 * judged. Both values are set once, either by the normal constructor or by the serialization
 * constructor, and are written back out by GetObjectData under the same two names. Derived
 * conditions use ConvertReadingToAlarmUnit to turn a reading index into a value in the alarm unit.
 * GetReadings narrows a reading to this condition's channel only.
 */
using VelleNix;
using static VelleNix.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    [Serializable]
    public abstract class ReadingValueMetAlarmCondition : MetAlarmCondition
    {
        private const string ChannelIndexSerializationName = "ChannelIndex";
        private const string AlarmUnitSerializationName = "AlarmUnit";

        private readonly int _channelIndex;
        private readonly VelleNix.Units.Unit _alarmUnit;

        public ReadingValueMetAlarmCondition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The fields are filled by scanning the entries that are present, so a missing name
            // leaves its field at the default (0 or null) instead of throwing.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case ChannelIndexSerializationName:
                        _channelIndex = info.GetInt32(ChannelIndexSerializationName);
                        break;
                    case AlarmUnitSerializationName:
                        _alarmUnit = (VelleNix.Units.Unit)info.GetValue(AlarmUnitSerializationName, typeof(VelleNix.Units.Unit));
                        break;
                }
            }
        }

        public ReadingValueMetAlarmCondition(Dataset dataset, int lastReadingIndex, int channelIndex, VelleNix.Units.Unit alarmUnit)
            : base(dataset, lastReadingIndex)
        {
            _channelIndex = channelIndex;
            _alarmUnit = alarmUnit;
        }
        public int ChannelIndex => this._channelIndex;
		public VelleNix.Units.Unit AlarmUnit => this._alarmUnit;

		/// <summary>
		/// Takes a reading index from the dataset and converts it to the alarm unit for alarm evaluation.
		/// </summary>
		/// <param name="readingIndex">The index of the reading to be converted.</param>
		/// <returns>The converted reading.</returns>
		protected double ConvertReadingToAlarmUnit(int readingIndex) =>
            DatasetConversionHelper.ConvertSingleReading(readingIndex, Dataset, ChannelIndex, AlarmUnit, 0d);

		/// <summary>
		/// This returns a one-element array, so only the configured channel's value is reported for
		/// the reading.
		/// </summary>
		protected override IEnumerable<ReadingData> GetReadings(ReadingValue reading) => new ReadingData[] { reading.ChannelValues[ChannelIndex] };

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data is written first, pairing with the serialization constructor's call to
			// base(info, context).
			base.GetObjectData(info, context);
			info.AddValue(ChannelIndexSerializationName, ChannelIndex);
			info.AddValue(AlarmUnitSerializationName, AlarmUnit);
		}
	}
}
