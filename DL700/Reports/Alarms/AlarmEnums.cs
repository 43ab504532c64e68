/*
 * Flag values for alarm kinds: High | Low combines to 3, and None is 0.
 */
using System;
namespace LORRIRIA.Reports.Alarms
{
    [Flags]
    public enum AlarmTypes
    {
        None = 0,
        High = 1,
        Low = 2
    }
}
