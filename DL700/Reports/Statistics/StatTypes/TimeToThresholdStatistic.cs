/*
 * Base for statistics that report how long it takes until a sample first meets a threshold, with
 * the direction of the test defined by subclasses in IsThresholdReached. The threshold is
 * converted into the view's unit, and elapsed time builds up sample by sample from StartIndex.
 * Incompatible units, an empty time list or a threshold that is never met all give "-".
 */
using System;

using System.Linq;
using System.Text;
using VelleNix.Units;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class TimeToThresholdStatistic : SingleUnitDoubleStatistic
    {
        protected abstract bool IsThresholdReached(double value, double threshold);

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Returns "-" when no unit is set, or when the view's unit is neither among the unit's
            // conversion types nor in its AllConversionsEU list.
            if (Unit == null || !Unit.ConversionTypes.Contains(set.ViewState.Unit.Type)
                && (!Unit.AllConversionsEU().Contains(set.ViewState.Unit)))
            {
                return "-";
            }

            if (!set.ViewState.Time.Any())
                return "-";

            TimeSpan timeDiff = TimeSpan.Zero;
            // Starting lastStamp at the first clipped stamp makes the first step add zero, so the
            // running total equals the current stamp minus the start. For example, stamps at 0, 60
            // and 120 s with the threshold reached at index 2 give 120 s.
            var lastStamp = set.ViewState.Time[set.StartIndex].ToUniversalTime();
            DateTime currentStamp;

            var localThreshold = Unit.Convert(Threshold, set.ViewState.Unit);
            for (int i = set.StartIndex; i < set.EndIndex; i++)
            {
                currentStamp = set.ViewState.Time[i].ToUniversalTime();
                timeDiff = timeDiff + (currentStamp - lastStamp);

                if (IsThresholdReached(set.ViewState.Values[i].Value, localThreshold))
                    return timeDiff;

                lastStamp = currentStamp;
            }

            // Reached only when no sample in the clip meets the threshold.
            return "-";
        }
    }
}
