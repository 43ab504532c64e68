/*
 * Reports the standard deviation of the clipped values, formatted at the view's precision plus two
 * digits, or "-" when there are no values.
 */
using System;

using System.Linq;
using LORRIRIA.Reports.DSViewStates;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class StdDevStatistic : Statistic
    {
        protected override string NameResource { get { return "StdDevVal"; } }
        protected override string DescriptionResource { get { return "StdDevValDesc"; } }
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
                return "-";

            // Uses the clipped Values only, not the whole view.
            var standardDev = set.Values.Select(a => a.Value).StandardDeviation();

            return FormatHighPrecisionDouble(set.ViewState, standardDev, appendUnit);
        }
    }
}
