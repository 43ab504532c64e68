using System;
using System.Runtime.Serialization;
using VelleNix.Device;

namespace LORRIRIA.Reports.Alarms
{
    [Serializable]
    internal sealed class ReadingAlarmInfo : ISerializable
    {
        internal int ReadingIndex { get; private set; }
        internal int ChannelIndex { get; private set; }
        internal ReadingAlarmThreshold Threshold { get; private set; }
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "ReadingIndex", ReadingIndex );
            info.AddValue( "ChannelIndex", ChannelIndex );
            info.AddValue( "Threshold", Threshold );
        }
    }
}
