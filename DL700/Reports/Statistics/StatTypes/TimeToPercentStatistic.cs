/*
 * Reports the time from the date range start until the data first reaches a given percentage of
 * its clipped span, or "-" when there are no values.
 */
using System;

using System.Linq;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class TimeToPercentStatistic : SingleDoubleStatistic
    {
        protected override string NameResource { get { return "TimeTo"; } }
        protected override string DescriptionResource { get { return "TimeToDesc"; } }
        protected override string FormattedNameResource { get { return "TimeToNameFormat"; } }
        #region abstract overrides
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
                return "-";

            double min;
            double max = set.Values.Max(a => a.Value);
            min = set.Values.Min(a => a.Value);

            // The target level is min plus Threshold percent of the range. For example, min 20,
            // max 80 and Threshold 50 give 20 + 60 × 0.5 = 50.
            double equalToVal = (max - min) * (Threshold / 100d) + min;

            // Scans the view's samples inside the clip and returns the elapsed time, in UTC, from
            // DateRange.StartDate to the first sample at or above the target.
            for (int i = set.StartIndex + 1; i < set.EndIndex; i++)
            {
                if (set.ViewState.Values[i].Value >= equalToVal)
                    return set.ViewState.Time[i].ToUniversalTime() - set.DateRange.StartDate.ToUniversalTime();
            }

            // If no sample reaches the target, the result is a zero duration rather than "-".
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Copies Threshold and raises CalculationChanged on the copy.
        /// </summary>
        public override object Clone()
        {
            var stat = new TimeToPercentStatistic();
            stat.Threshold = Threshold;
            stat.OnCalculationChanged();
            return stat;
        }
        #endregion
    }
}
