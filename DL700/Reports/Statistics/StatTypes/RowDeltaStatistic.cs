/*
 * Reports the spread of the dataset, the maximum minus the minimum, formatted in the dataset's
 * unit when requested. It returns the N/A text for an empty dataset, because Max and Min would
 * otherwise throw.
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
    public class RowDeltaStatistic : Statistic
    {
        protected override string NameResource { get { return StatisticsRes.DeltaMinMaxName; } }
        protected override string DescriptionResource { get { return StatisticsRes.DeltaMinMaxDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
            {
                return StatisticsRes.NA;
            }

            return FormatDouble(set.ViewState, set.Values.Max(a => a.Value) - set.Values.Min(a => a.Value), appendUnit);
        }
    }
}
