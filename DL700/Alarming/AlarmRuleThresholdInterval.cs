/*
 * Units for an alarm threshold interval: hours, minutes, seconds or readings.
 */
namespace LORRIRIA.Alarming
{
    public enum AlarmRuleThresholdInterval
    {
        Hours,
        Minutes,
        Seconds,

        Readings
    }
}
