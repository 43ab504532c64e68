/*
 * Holds a threshold statistic whose threshold belongs to a measurement unit and keeps the
 * threshold value in step when that unit changes. Setting Unit converts Threshold from the old
 * unit into the new one before raising PropertyChanged and CalculationChanged, so listeners see
 * the converted number. SetUnitDefault fills in a unit only when none has been chosen yet.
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
    public abstract class SingleUnitDoubleStatistic : SingleDoubleStatistic, ISetUnitDefault
    {

        private Unit _Unit;
        public Unit Unit
        {
            get { return _Unit; }
            set
            {
                // An equal unit returns at once, so no conversion or event happens.
                if (_Unit == value) return;
                var oldUnit = _Unit;
                _Unit = value;

                ConvertThresholds(oldUnit, value);

                OnPropertyChanged("Unit");
                OnCalculationChanged();
            }
        }

        protected override string GetFormattedName(string format)
        {
            return string.Format(format, Threshold, Unit.GetLabelOrDefault());
        }

        private void ConvertThresholds(Unit oldUnit, Unit newUnit)
        {
            // && binds tighter than ||, so conversion is skipped when either unit is null or when
            // the new unit matches neither a conversion type nor an AllConversionsEU entry of the
            // old one. Assigning the first unit therefore leaves the threshold number as it was
            // entered.
            if (oldUnit == null || newUnit == null ||
                !oldUnit.ConversionTypes.Contains(newUnit.Type) && !oldUnit.AllConversionsEU().Contains(newUnit))
                return;

            CalculateThresholdValues(oldUnit, newUnit);
        }

        /// <summary>
        /// Virtual so a subclass can convert further stored values together with Threshold.
        /// </summary>
        protected virtual void CalculateThresholdValues(Unit oldUnit, Unit newUnit)
        {
            Threshold = oldUnit.Convert(Threshold, newUnit);
        }

        #region ISetUnitDefault
        public void SetUnitDefault(Unit toSet)
        {
            if (Unit == null)
            {
                Unit = toSet;
            }
        }
        #endregion
    }
}
