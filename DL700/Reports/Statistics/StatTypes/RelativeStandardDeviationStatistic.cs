/*
 * Reports the relative standard deviation as a percentage, rounded to two decimals. A "%" is
 * appended only when appendUnit is set. Unlike most statistics, it does not go through
 * FormatDouble, so no dataset unit is attached.
 */
using System;
using System.Linq;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;
using LORRIRIA.Properties;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{    
    [Serializable]
    public class RelativeStandardDeviationStatistics : Statistic
    {
        protected override string NameResource { get { return StatisticsRes.RelativeStandardDeviationName; } }
        protected override string DescriptionResource { get { return StatisticsRes.RelativeStandardDeviationDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
            {
                return StatisticsRes.NA;
            }

            var standardDeviation = set.Values.Select(a => a.Value).StandardDeviation();
            var average = set.Values.Average(a => a.Value);

            // Double division means a zero average gives Infinity or NaN rather than an exception.
            // For example, a standard deviation of 1.5 and an average of 20 give 7.5, shown as
            // "7.5%".
            return Math.Round(100 * standardDeviation / average, 2) + (appendUnit ? "%" : string.Empty);
        }
    }
}
