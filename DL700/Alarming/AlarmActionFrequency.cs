namespace LORRIRIA.Alarming
{
    /// <summary>
    /// FirstTime is 0, so an uninitialized field of this type defaults to it.
    /// </summary>
    public enum AlarmActionFrequency
    {
        /// <summary>
        /// Only trigger the first time the alarm condition is met.
        /// </summary>
        FirstTime
            = 0,

        /// <summary>
        /// Use the numerical representation of the frequency (Once, Every Reading, Minute, Hour, etc.)
        /// </summary>
        Custom
            = 1
    }
}
