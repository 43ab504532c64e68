namespace VelleNix.NET
{
    /// <summary>
    /// Struct, so copies are independent. A default instance has Value 0, a null Annotation and the
    /// default Status.
    /// </summary>
    internal struct ChannelValue
    {
        public double Value { get; set; }

        public string Annotation { get; set; }

        public Device.ReadingStatus Status { get; set; }

        public override string ToString()
        {
            return string.Format("Value={0}, Annotation={1}, Status={2}", this.Value, this.Annotation, this.Status);
        }

        /// <summary>
        /// Converts the channel value to a Device.ReadingData.
        /// </summary>
        /// <param name="value">The channel value to convert.</param>
        public static implicit operator Device.ReadingData(ChannelValue value)
        {
            // The constructor takes value, status, annotation, which is not the property order.
            return new Device.ReadingData(value.Value, value.Status, value.Annotation);
        }
    }
}
