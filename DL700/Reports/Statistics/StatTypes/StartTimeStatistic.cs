/*
 * Reports the first timestamp of a clipped dataset, or "-" when the view has no times.
 */
using System;

using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class StartTimeStatistic : Statistic
    {

        protected override string NameResource { get { return "StartTime"; } }
        protected override string DescriptionResource { get { return "StartTimeDesc"; } }
        #region abstract overrides
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.ViewState.Time.Count > 0)
            {
                // With a visible date range, the start is the first sample inside it, with both
                // bounds inclusive. The comparison is done in UTC so that mixed DateTime kinds
                // line up, and the match is returned in local time.
                if (set.DateRange.Visible)
                {
                    var startDateUtc = set.DateRange.StartDate.ToUniversalTime();
                    var endDateUtc = set.DateRange.EndDate.ToUniversalTime();
                    var firstUtc = set.ViewState.Time.Select(a => a.ToUniversalTime()).
                                FirstOrDefault(a => a >= startDateUtc && a <= endDateUtc);
                    // FirstOrDefault yields default(DateTime) when nothing lies in the range, and
                    // that maps to "-". Casting to object gives both branches of the conditional a
                    // common type.
                    return firstUtc == default(DateTime) ? "-" : firstUtc.ToLocalTime() as object;
                }
                else
                    return set.ViewState.Time.First();
            }
            else
                return "-";
        }
        #endregion
    }
}
