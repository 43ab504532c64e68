namespace VelleNix.ServerCommunicationLibrary
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using VelleNix.NET;

    /// <summary>
    /// A class file to send a readings from the client to the server
    /// </summary>
    struct ServerReadings
    {
        /// <summary>
        /// Gets and Sets the TimeStamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets and Sets the ChannelValues.
        /// </summary>
        public List<ChannelValue> ChannelValues { get; set; }

        /// <summary>
        /// Takes the ChannelValues from a ServerReading and converts them to a Device.ReadingValue
        /// </summary>
        /// <param name="sr">Server reading to send.</param>
        /// <returns>VelleNix Device.ReadingValue object</returns>
        public static implicit operator VelleNix.Device.ReadingValue(ServerReadings sr)
        {
            // A new list is built, so later changes to ChannelValues do not alter the result.
            var readings = new List<Device.ReadingData>();

            // A null ChannelValues throws here. An empty one yields a reading with no channel
            // data.
            foreach (var channelValue in sr.ChannelValues)
            {
                // Same argument order as ChannelValue's conversion: value, status, annotation.
                readings.Add(new Device.ReadingData(channelValue.Value, channelValue.Status, channelValue.Annotation));
            }

            return new Device.ReadingValue(readings, sr.TimeStamp);
        }
    }
}
