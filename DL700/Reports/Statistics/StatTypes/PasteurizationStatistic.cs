/*
 * A sterilization-based statistic for pasteurization units. It overrides the name, description and
 * unit label, and turns off the display of additional data. Clone creates a new instance, copies
 * the four calculation settings, and then raises OnCalculationChanged so the copy refreshes.
 */
using System;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;
using LORRIRIA.Properties;
using MTCommon.Extensions;
using System.Runtime.CompilerServices;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class PasteurizationStatistic : SterilizationStatistic
    {
        public override bool CanDisplayAdditionalData => false;

        protected override string NameResource => StatisticsRes.PasteurizationName;

        protected override string DescriptionResource => StatisticsRes.CalculatesPasteurizationUnits;

        protected override string UnitLabel => StatisticsRes.PasteurizationLabel;

        public override object Clone()
        {
            var newStat = new PasteurizationStatistic();

            newStat.Tmin = this.Tmin;
            newStat.Tref = this.Tref;
            newStat.Z = this.Z;
            // Assigned as a field, so it raises no notification by itself; the
            // OnCalculationChanged call below covers it.
            newStat.trefSeconds = this.trefSeconds;

            newStat.OnCalculationChanged();

            return newStat;
        }
    }
}
