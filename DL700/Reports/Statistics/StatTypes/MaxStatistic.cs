/*
 * Reports the largest value in the clipped dataset, formatted with the dataset's unit when
 * requested. It returns the N/A text for an empty dataset, where Max would otherwise throw on an
 * empty sequence.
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
    public class MaxStatistic : Statistic
    {
        protected override string NameResource { get { return StatisticsRes.MaximumName; } }
        protected override string DescriptionResource { get { return StatisticsRes.MaximumDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
            {
                return StatisticsRes.NA;
            }

            return FormatDouble(set.ViewState, set.Values.Max(a => a.Value), appendUnit);
        }
    }
}
