/*
 * A sterilization statistic with its own name resource and the shared sterilization description.
 * Clone constructs a new instance, copies the four calculation settings one by one, and then
 * raises OnCalculationChanged so the copy's dependent values are rebuilt.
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
    public class FhStatistic : SterilizationStatistic
    {
        protected override string NameResource { get { return StatisticsRes.FhName; } }
        protected override string DescriptionResource { get { return StatisticsRes.SterilizationDesc; } }

        public override object Clone()
        {
            var newStat = new FhStatistic();

            newStat.Tmin = this.Tmin;
            newStat.Tref = this.Tref;
            newStat.Z = this.Z;
            // The field is assigned directly and bypasses any property notification, which is why
            // OnCalculationChanged runs afterwards.
            newStat.trefSeconds = this.trefSeconds;

            newStat.OnCalculationChanged();

            return newStat;
        }
    }
}
