/*
 * Units for an email test interval: minutes, hours or days. Each unit is labelled by a description
 * looked up from resources.
 */
using MTCommon;

namespace LORRIRIA.Email
{
    public enum EmailTestIntervalType
    {
        [LocalizableDescription("MinutesLowercase", typeof(Properties.Resources))]
        Minutes = 0,

        [LocalizableDescription("HoursLowercase", typeof(Properties.Resources))]
        Hours = 1,

        [LocalizableDescription("DaysLowercase", typeof(Properties.Resources))]
        Days = 2
    }
}
