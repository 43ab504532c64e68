namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Lets callers clone an alarm part without knowing its concrete type.
    /// </summary>
    public interface IAlarmPart
    {
        /// <summary>
        /// Generates a basic clone of the in-memory alarm part.
        /// </summary>
        /// <returns>An alarm part containing all the properties of the original.</returns>
        IAlarmPart GetBasicClone();
    }
}
