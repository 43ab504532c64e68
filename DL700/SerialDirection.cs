namespace LORRIRIA
{
    /// <summary>
    /// In serial communication messages, the direction the data is being sent.
    /// </summary>
    public enum SerialDirection
    {
        /// <summary>
        /// Both names take the PC's side: PCTransmit is 0 and PCReceive is 1.
        /// </summary>
        PCTransmit,
        PCReceive
    }
}
