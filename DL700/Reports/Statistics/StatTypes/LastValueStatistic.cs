/*
 * Reports the most recent value in the clipped dataset, formatted with the dataset's unit when
 * appendUnit is set. It returns the N/A text when there is no entry to report.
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
    public class LastValueStatistic : Statistic
    {
        protected override string NameResource { get { return StatisticsRes.LastValueName; } }
        protected override string DescriptionResource { get { return StatisticsRes.LastValueDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // LastOrDefault yields null for an empty list, and it also yields null when the last
            // element is itself null. Either case falls through to N/A below.
            var value = set.Values.LastOrDefault();

            if (value == null)
            {
                return StatisticsRes.NA;
            }

            return FormatDouble(set.ViewState, value.Value, appendUnit);
        }
    }
}
