/*
 * Computes mean kinetic temperature for temperature datasets. Each reading is converted to kelvin
 * and weighted by exp(-ActivationEnergy / (GasConstant * T)). The average weight is turned back
 * into a single temperature, converted to the dataset's unit, and formatted. The two constants are
 * editable properties, and changing either one raises both a property notification and a
 * recalculation notification.
 */
using System;
using System.Linq;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;
using LORRIRIA.Properties;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class MKTStatistic : Statistic
    {
        #region Fields

        /// <summary>
        /// The default ratio of these two constants is 10000 K (83144.72 / 8.314472), which is the
        /// value the formula uses.
        /// </summary>
        private double _ActivationEnergy = 83144.72;
        private double _GasConstant = 8.314472;

        #endregion //Fields

        #region Properties

        public double ActivationEnergy
        {
            get { return _ActivationEnergy; }
            set
            {
                // An equal value returns early, so assigning the same number raises no
                // notifications and triggers no recalculation.
                if (value == _ActivationEnergy)
                {
                    return;
                }

                _ActivationEnergy = value;
                OnPropertyChanged(nameof(ActivationEnergy));
                OnCalculationChanged();
            }
        }
        public double GasConstant
        {
            get { return _GasConstant; }
            set
            {
                if (value == _GasConstant)
                {
                    return;
                }

                _GasConstant = value;
                OnPropertyChanged(nameof(GasConstant));
                OnCalculationChanged();
            }
        }

        #endregion //Properties

        #region Constructors

        public MKTStatistic()
            : base()
        {
        }

        #endregion //Constructors

        #region Statistic

        protected override string NameResource { get { return StatisticsRes.MeanKineticTemperatureName; } }
        protected override string DescriptionResource { get { return StatisticsRes.MKTDesc; } }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            //MKT only applies to temperature
            if (set.ViewState.Unit.Type != UnitType.Temperature)
            {
                // A non-temperature unit cannot be converted to kelvin, so it reports N/A instead
                // of a number.
                return StatisticsRes.NA;
            }

            if (set.Values.Count == 0)
            {
                return StatisticsRes.NA;
            }

            double averageTempKelvin;

            double exponentialSum = 0;

            foreach (var value in set.Values)
            {
                // Despite its name, this holds a single reading in kelvin, not an average.
                averageTempKelvin = set.ViewState.Unit.Convert(value.Value, TemperatureK.Instance);
                exponentialSum += Math.Exp(-ActivationEnergy / (GasConstant * averageTempKelvin));
            }

            double mktKelvin;
            // A sum of zero would make the logarithm undefined. Very low temperatures can
            // underflow every exponential to 0, and the result is then forced to 0 K.
            if (exponentialSum <= 0)
            {
                mktKelvin = 0;
            }
            else
            {
                // MKT = (Ea/R) / -ln(sum/n). For example, a single reading of 298.15 K gives sum/n
                // = exp(-10000/298.15), and the formula returns exactly 298.15 K.
                mktKelvin = -(ActivationEnergy / GasConstant) / Math.Log(exponentialSum / set.Values.Count, Math.E);
            }

            mktKelvin = TemperatureK.Instance.Convert(mktKelvin, set.ViewState.Unit);

            return FormatDouble(set.ViewState, mktKelvin, appendUnit);
        }

        public override object Clone()
        {
            var newStat = new MKTStatistic();

            // The new instance starts with the defaults, so these setters only notify when the
            // source values differ from the defaults.
            newStat.ActivationEnergy = this.ActivationEnergy;
            newStat.GasConstant = this.GasConstant;

            newStat.OnCalculationChanged();

            return newStat;
        }

        #endregion //Statistic
    }
}
