/*
 * Chooses between the system time format and a forced 24-hour clock.
 */
using MTCommon;

namespace LORRIRIA
{
    public enum TimeFormat
    {
        System = 0,

        Force24Hour = 1
    }
}
