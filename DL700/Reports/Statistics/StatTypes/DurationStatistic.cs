/*
 * Reports the time span covered by a clipped dataset. It subtracts the timestamp at its start
 * index from the timestamp just before its end index, and GetResult hands this back as a raw
 * TimeSpan without unit formatting.
 */
using System;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;
using LORRIRIA.Properties;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class DurationStatistic : Statistic
    {
        protected override string NameResource { get { return StatisticsRes.DurationName; } }
        protected override string DescriptionResource { get { return StatisticsRes.DurationDesc; } }

        /// <summary>
        /// Converts both ends to UTC before subtracting, so a daylight-saving shift inside the
        /// range does not add or remove an hour. For example, with StartIndex 0 and EndIndex 10,
        /// the result is Time[9] minus Time[0]. An empty Values list gives a zero span.
        /// </summary>
        public static TimeSpan GetDuration(ClippedDatasetVM set)
        {
            if (set.Values.Count == 0)
            {
                return new TimeSpan(0);
            }

            return set.ViewState.Time[set.EndIndex - 1].ToUniversalTime() - set.ViewState.Time[set.StartIndex].ToUniversalTime();
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            return GetDuration(set);
        }
    }
}
