/*
 * Lists the kinds of alarm rule threshold: above, below or changes by. Each kind has a description
 * looked up from resources by key.
 */
using MTCommon;

namespace LORRIRIA.Alarming
{
    public enum AlarmRuleThreshold
    {
        [LocalizableDescription("AboveLowercase", typeof(LORRIRIA.Properties.Resources))]
        Above = 0,

        [LocalizableDescription("BelowLowercase", typeof(LORRIRIA.Properties.Resources))]
        Below = 1,

        [LocalizableDescription("ChangesByLowercase", typeof(LORRIRIA.Properties.Resources))]
        ChangesBy = 2
    }
}
