/*
 * A sterilization statistic carrying the depyrogenation description resource. Clone creates a new
 * instance, copies the four calculation settings, and then raises OnCalculationChanged once so the
 * copy's dependent values are recalculated from the copied settings.
 */
using System;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;
using LORRIRIA.Properties;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    using System.Runtime.CompilerServices;

    [Serializable]
    public class FdStatistic : SterilizationStatistic
    {
        protected override string NameResource { get { return StatisticsRes.FdName; } }
        protected override string DescriptionResource { get { return StatisticsRes.DepyrogenationDesc; } }

        public override object Clone()
        {
            var newStat = new FdStatistic();

            newStat.Tmin = this.Tmin;
            newStat.Tref = this.Tref;
            newStat.Z = this.Z;
            // Copied directly as a field, so no property notification fires for it; the
            // OnCalculationChanged call below covers the refresh.
            newStat.trefSeconds = this.trefSeconds;

            newStat.OnCalculationChanged();

            return newStat;
        }
    }
}
