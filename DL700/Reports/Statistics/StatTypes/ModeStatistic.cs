/*
 * Reports the most frequent value in the dataset, formatted in the dataset's unit, or N/A when the
 * dataset is empty. Values are grouped by exact equality, so readings that differ only in tiny
 * fractional amounts count as different values.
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
    public class ModeStatistic : Statistic
    {
        #region Statistic

        protected override string NameResource { get { return StatisticsRes.ModeName; } }
        protected override string DescriptionResource { get { return StatisticsRes.ModeDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
            {
                return StatisticsRes.NA;
            }

            return FormatDouble(set.ViewState, Mode(set.Values.Select(a => a.Value)), appendUnit);
        }

        /// <summary>
        /// OrderByDescending is a stable sort, so among equally frequent values the one that first
        /// appears in the input wins. For example, {2, 5, 5, 2} returns 2. An empty input returns
        /// default(T).
        /// </summary>
        public static T Mode<T>(IEnumerable<T> values)
        {
            return values.GroupBy(a => a)
                .OrderByDescending(a => a.Count())
                .Select(a => a.Key)
                .FirstOrDefault();
        }

        #endregion //Statistic
    }
}
