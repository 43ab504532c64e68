
/*
 * Holds option types for statistics: time units whose values are their lengths in seconds, a
 * contract for setting a default Unit, and the choice of line fit method. Display text for the
 * enum members comes from keys in Resources.
 */
using VelleNix.Units;
using LORRIRIA.Reports.Grid;

#pragma warning disable 0067

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    public enum Duration
    {
        [MTCommon.LocalizableDescription("Second", typeof(Properties.Resources))]
        Second = 1,
        [MTCommon.LocalizableDescription("Minute", typeof(Properties.Resources))]
        Minute = 60,
        [MTCommon.LocalizableDescription("Hour", typeof(Properties.Resources))]
        Hour = 60 * 60,
        [MTCommon.LocalizableDescription("Day", typeof(Properties.Resources))]
        Day = 60 * 60 * 24,
        [MTCommon.LocalizableDescription("Week", typeof(Properties.Resources))]
        Week = 60 * 60 * 24 * 7,
        /// <summary>
        /// Month is a twelfth of a 365-day year: 31,536,000 / 12 = 2,628,000 seconds, about 30.42
        /// days, and the integer division is exact. Year likewise counts no leap day.
        /// </summary>
        [MTCommon.LocalizableDescription("Month", typeof(Properties.Resources))]
        Month = 60 * 60 * 24 * 365 / 12,
        [MTCommon.LocalizableDescription("Year", typeof(Properties.Resources))]
        Year = 60 * 60 * 24 * 365
    }

    public interface ISetUnitDefault
    {
        void SetUnitDefault(Unit toSet);
    }

    public enum LineFitMethod
    {
        [MTCommon.LocalizableDescription("LeastSquares", typeof(Properties.Resources))]
        LeastSquares,
        [MTCommon.LocalizableDescription("Absolute", typeof(Properties.Resources))]
        Absolute
    }
}
