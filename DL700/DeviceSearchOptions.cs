/*
 * Flags choosing which device fields a search matches. ID, serial and model each have their own
 * bit, so they can be combined, and None means no preference.
 */
using System;

using MTCommon;

namespace LORRIRIA
{
    [Flags]
    public enum DeviceSearchOptions
    {
        [LocalizableDescription("NoPreference", typeof(Properties.Resources))]
        None = 0,
        [LocalizableDescription("DeviceID", typeof(Properties.Resources))]
        ID = 1,
        [LocalizableDescription("SerialNo", typeof(Properties.Resources))]
        Serial = 2,
        [LocalizableDescription("Model", typeof(Properties.Resources))]
        Type = 4,
    }
}
