/*
 * Pulse interval choices: none, second, minute, hour and day, numbered 0 to 4 in order of
 * increasing length. Each choice is labelled by a description looked up from resources.
 */
using MTCommon;

namespace LORRIRIA
{
    public enum PulseInterval
    {
        [LocalizableDescription("None", typeof(Properties.Resources))]
        None = 0,

        [LocalizableDescription("Second", typeof(Properties.Resources))]
        Second = 1,

        [LocalizableDescription("Minute", typeof(Properties.Resources))]
        Minute = 2,

        [LocalizableDescription("Hour", typeof(Properties.Resources))]
        Hour = 3,

        [LocalizableDescription("Day", typeof(Properties.Resources))]
        Day = 4
    }
}
