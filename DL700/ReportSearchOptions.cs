/*
 * Flags choosing which report fields a search matches. Title and Comment are separate bits, and
 * None means no preference.
 */
using System;

using MTCommon;

namespace LORRIRIA
{
    [Flags]
    public enum ReportSearchOptions
    {
        [LocalizableDescription("NoPreference", typeof(Properties.Resources))]
        None = 0,
        [LocalizableDescription("Title", typeof(Properties.Resources))]
        Title = 1,
        [LocalizableDescription("Comment", typeof(Properties.Resources))]
        Comment = 2,
    }
}
