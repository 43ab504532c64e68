/*
 * Reports how long the clipped data stays inside the closed range from Threshold to
 * UpperThreshold. Both bounds are held in the statistic's unit, and the duration is computed by
 * DurationCalculator.
 */
using System;

using System.Linq;
using System.Text;
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public sealed class TimeWithinRangeStatistic : DoubleUnitDoubleStatistic
    {
        protected override string NameResource { get { return "TimeWithin"; } }
        protected override string DescriptionResource { get { return "TimeWithinDesc"; } }
        protected override string FormattedNameResource { get { return "TimeWithinNameFormat"; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Returns "-" when no unit is set, or when the view's unit is neither among the unit's
            // conversion types nor in its AllConversionsEU list.
            if (Unit == null || !Unit.ConversionTypes.Contains(set.ViewState.Unit.Type)
                && (!Unit.AllConversionsEU().Contains(set.ViewState.Unit)))
            {
                return "-";
            }

            var durationCalc = new DurationCalculator(set);

            // Both bounds are converted into the view's unit. If the lower bound exceeds the upper
            // one, no sample satisfies the predicate.
            var localLowerThreshold = Unit.Convert(Threshold, set.ViewState.Unit);
            var localUpperThreshold = Unit.Convert(UpperThreshold, set.ViewState.Unit);

            return durationCalc.GetDuration(a => a >= localLowerThreshold && a <= localUpperThreshold);
        }

        /// <summary>
        /// Copies both bounds before Unit, so a new instance that has no unit yet keeps them
        /// unconverted.
        /// </summary>
        public override object Clone()
        {
            var clone = new TimeWithinRangeStatistic();
            clone.Threshold = Threshold;
            clone.UpperThreshold = UpperThreshold;
            clone.Unit = Unit;
            return clone;
        }
    }
}
