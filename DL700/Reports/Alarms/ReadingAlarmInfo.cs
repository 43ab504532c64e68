/*
 * Pairs one alarm threshold with the reading and channel it was met at, and serializes those three
 * values itself.
 */
using System;
using System.Runtime.Serialization;
using static VelleNix.Device;

namespace LORRIRIA.Reports.Alarms
{
    [Serializable]
    internal sealed class ReadingAlarmInfo : ISerializable
    {
        internal ReadingAlarmInfo( int readingIndex, int channelIndex, ReadingAlarmThreshold threshold )
        {
            ReadingIndex = readingIndex;
            ChannelIndex = channelIndex;
            Threshold = threshold;
        }

        /// <summary>
        /// Deserialization constructor; its key names must match those written in GetObjectData or
        /// reading back fails.
        /// </summary>
        private ReadingAlarmInfo( SerializationInfo info, StreamingContext context )
        {
            ReadingIndex = info.GetInt32( "ReadingIndex" );
            ChannelIndex = info.GetInt32( "ChannelIndex" );
            Threshold = (ReadingAlarmThreshold)info.GetValue( "Threshold", typeof( ReadingAlarmThreshold ) );
        }

        internal int ReadingIndex { get; private set; }
        internal int ChannelIndex { get; private set; }
        internal ReadingAlarmThreshold Threshold { get; private set; }
        /// <summary>
        /// Writes the three values under the keys the private constructor reads.
        /// </summary>
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "ReadingIndex", ReadingIndex );
            info.AddValue( "ChannelIndex", ChannelIndex );
            info.AddValue( "Threshold", Threshold );
        }
    }
}
