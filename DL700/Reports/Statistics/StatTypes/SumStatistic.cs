/*
 * Sums the clipped values. It returns "-" for RSSI or DBM base units and for empty data, and it
 * appends the label of the unit the sum is expressed in.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using MTCommon.Extensions;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class SumStatistic : Statistic
    {
        protected override string NameResource { get { return "SumVal"; } }
        protected override string DescriptionResource { get { return "SumValDesc"; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.ViewState.ViewBaseUnit.Base == UnitBase.RSSI || set.ViewState.ViewBaseUnit.Base == UnitBase.DBM)
                return "-";

            if (set.Values.Count == 0)
                return "-";

            IEnumerable<double> data = set.Values.Select(a => a.Value);

            Unit quantityUnit;

            // For a rate unit, each value is converted with Unit.Convert into the rate's
            // RateReferenceUnit before summing. That unit's label is then appended instead of the
            // view unit's.
            if (set.ViewState.Unit is VelleNix.Units.RateUnit)
            {
                var rateUnit = (set.ViewState.Unit as VelleNix.Units.RateUnit);
                quantityUnit = rateUnit.RateReferenceUnit;
                data = data.Select(a => set.ViewState.Unit.Convert(a, quantityUnit));
            }
            else
            {
                quantityUnit = set.ViewState.Unit;
            }

            // The sum is not rounded and is formatted with the current culture.
            var final = data.Sum().ToString();
            if (appendUnit)
                final = final + " " + quantityUnit.Label;

            return final;
        }
    }
}
