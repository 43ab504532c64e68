/*
 * Reports the median of the dataset values. Median sorts the values and takes the middle element,
 * or the mean of the two middle elements when the count is even. GetResult returns N/A when the
 * dataset is empty and otherwise formats the median in the dataset's unit.
 */
using System;
using System.Linq;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using System.Collections.Generic;
using VelleNix.Units;
using LORRIRIA.Properties;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class MedianStatistic : Statistic
    {
        protected override string NameResource { get { return StatisticsRes.MedianName; } }
        protected override string DescriptionResource { get { return StatisticsRes.MedianDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
            {
                return StatisticsRes.NA;
            }

            return FormatDouble(set.ViewState, Median(set.Values.Select(a => a.Value)), appendUnit);
        }

        /// <summary>
        /// Expects a non-empty sequence: with zero values the even branch asks for index -1 and
        /// ElementAt throws. For example, {4, 1, 3, 2} sorts to 1,2,3,4, halfIndex is 2, and the
        /// median is (3 + 2) / 2 = 2.5.
        /// </summary>
        public static double Median(IEnumerable<double> values)
        {
            var numberCount = values.Count();
            var halfIndex = values.Count() / 2;
            var sortedValues = values
                .OrderBy(a => a);

            double median;

            if (numberCount % 2 == 0)
            {
                median = (sortedValues.ElementAt(halfIndex) +
                          sortedValues.ElementAt(halfIndex - 1)) / 2;
            }
            else
            {
                // With an odd count, integer division lands on the middle element. For 5 values,
                // halfIndex is 2.
                median = sortedValues.ElementAt(halfIndex);
            }

            return median;
        }
    }
}
