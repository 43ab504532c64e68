/*
 * Reports how long the clipped data stays at or above a threshold held in the statistic's own
 * unit, with the duration computed by DurationCalculator.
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
    public class TimeAboveThreshold : SingleUnitDoubleStatistic
    {
        protected override string NameResource { get { return "TimeAbove"; } }
        protected override string DescriptionResource { get { return "TimeAboveDesc"; } }
        protected override string FormattedNameResource { get { return "TimeAboveNameFormat"; } }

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
            // The threshold is converted into the view's unit once, so the predicate compares raw
            // sample values. The bound is inclusive.
            var localThreshold = Unit.Convert(Threshold, set.ViewState.Unit);
            return durationCalc.GetDuration(a => a >= localThreshold);
        }

        /// <summary>
        /// Threshold is set before Unit. On a new instance that has no unit yet, the Unit setter
        /// skips conversion, so the threshold is copied unchanged.
        /// </summary>
        public override object Clone()
        {
            var clone = new TimeAboveThreshold();
            clone.Threshold = Threshold;
            clone.Unit = Unit;
            return clone;
        }
    }
}
