/*
 * Finds the last timestamp of a dataset. When the date-range filter is visible, it picks the last
 * timestamp that falls inside that range and returns it as local time. Otherwise it returns the
 * final timestamp as stored. If there are no timestamps, or none fall inside the visible range, it
 * returns the N/A text.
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
    public class EndTimeStatistic : Statistic
    {
        protected override string NameResource { get { return StatisticsRes.EndTimeName; } }
        protected override string DescriptionResource { get { return StatisticsRes.EndTimeDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.ViewState.Time.Count > 0)
            {
                DateTime lastDateTime;

                // Both range bounds and every timestamp are compared in UTC so that mixed Kind
                // values line up. A bound that is not a DateTime becomes default(DateTime) through
                // GetValueOrDefault.
                if (set.DateRange.Visible)
                {
                    var startDateUtc = (set.DateRange.StartDate as DateTime?).GetValueOrDefault().ToUniversalTime();
                    var endDateUtc = (set.DateRange.EndDate as DateTime?).GetValueOrDefault().ToUniversalTime();

                    // LastOrDefault returns default(DateTime) when nothing matches. The check
                    // below treats that value as "no match" and returns N/A, so an actual
                    // timestamp equal to DateTime.MinValue would also show as N/A.
                    lastDateTime = set.ViewState.Time.Select(a => a.ToUniversalTime()).LastOrDefault(a => a >= startDateUtc && a <= endDateUtc);
                    var dt = lastDateTime.ToLocalTime();

                    return lastDateTime == default(DateTime)
                        ? StatisticsRes.NA
                        : (object)dt;
                }
                else
                {
                    // Returned as stored, with no UTC or local conversion, unlike the filtered
                    // branch.
                    return set.ViewState.Time.Last();
                }
            }
            else
            {
                return StatisticsRes.NA;
            }
        }
    }
}
