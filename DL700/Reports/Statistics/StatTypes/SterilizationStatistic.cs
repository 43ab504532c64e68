/*
 * Computes accumulated lethality for temperature data from the Tmin, Z, Tref and trefSeconds
 * settings. GetResult walks consecutive sample pairs, converts both readings to Celsius and takes
 * the lower one. It weights that reading's Lethality by the interval length relative to
 * trefSeconds and sums the terms. Settings that change the result raise CalculationChanged as well
 * as PropertyChanged, while DisplayData raises only PropertyChanged.
 */
using System;

using System.Linq;
using System.Text;
using VelleNix.Units;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class SterilizationStatistic : Statistic
    {
        public virtual bool CanDisplayAdditionalData { get { return true; } }

        private bool _displayData;
        public bool DisplayData
        {
            get { return _displayData; }
            set
            {
                if (_displayData.Equals(value))
                    return;
                _displayData = value;
                OnPropertyChanged("DisplayData");
            }
        }

        private double _Tmin;
        public double Tmin
        {
            get { return _Tmin; }
            set
            {
                if (value == _Tmin)
                    return;
                _Tmin = value;
                OnPropertyChanged("Tmin");
                OnCalculationChanged();
            }
        }

        private double _Z;
        public double Z
        {
            get { return _Z; }
            set
            {
                if (value == _Z)
                    return;
                _Z = value;
                OnPropertyChanged("Z");
                OnCalculationChanged();
            }
        }

        private double _Tref;
        public double Tref
        {
            get { return _Tref; }
            set
            {
                if (value == _Tref)
                    return;
                _Tref = value;
                OnPropertyChanged("Tref");
                OnCalculationChanged();
            }
        }

        private int _trefSeconds;
        public int trefSeconds
        {
            get { return _trefSeconds; }
            set
            {
                if (value == _trefSeconds)
                    return;
                _trefSeconds = value;
                OnPropertyChanged("trefSeconds");
                OnCalculationChanged();
            }
        }

        /// <summary>
        /// Label appended when appendUnit is set; virtual so a subclass can supply its own.
        /// </summary>
        protected virtual string UnitLabel
        {
            get
            {
                return Properties.Resources.MinuteAbbreviation;
            }
        }

        #region abstract overrides
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Views whose unit is not a temperature give "-", because the readings are converted
            // to Celsius below.
            if (set.ViewState.Unit.Type != UnitType.Temperature)
                return "-";

            if (set.Values.Count == 0)
                return "-";

            TimeSpan timeDiff;
            // A trefSeconds of 0 makes the weighting divide by zero minutes, so the sum is not
            // finite.
            TimeSpan trefSpan = new TimeSpan(0, 0, trefSeconds);
            double lethalitySum = 0;
            double lower;

            // Each step covers the interval from sample i-1 to sample i, stopping before EndIndex.
            // Example: Tref 121.1, Z 10, a lower reading of 111.1 °C and a 1-minute interval with
            // trefSeconds 60 add 10^((111.1-121.1)/10) × 1 = 0.1.
            for (int i = set.StartIndex + 1; i < set.EndIndex; i++)
            {
                lower = Math.Min(set.ViewState.Unit.Convert(set.ViewState.Values[i].Value, TemperatureC.Instance),
                    set.ViewState.Unit.Convert(set.ViewState.Values[i - 1].Value, TemperatureC.Instance));
                timeDiff = set.ViewState.Time[i] - set.ViewState.Time[i - 1];
                lethalitySum += Lethality(lower) * (timeDiff.TotalMinutes / trefSpan.TotalMinutes);
            }

            // Rounded to two decimals and formatted with the current culture.
            var final = Math.Round(lethalitySum, 2).ToString();
            if (appendUnit)
                final = final + " " + UnitLabel;

            return final;
        }
        #endregion

        /// <summary>
        /// Returns the lethality value at the given temperature.
        /// </summary>
        public double Lethality(double temperature)
        {
            // Written as a negated >= so that a NaN temperature also counts as below Tmin and
            // contributes 0. Tmin, Tref and Z are compared against readings already converted to
            // Celsius.
            if (!(temperature >= Tmin)) { return 0; }
            const double Base10 = 10;
            return Math.Pow(Base10, (temperature - Tref) / Z);
        }
    }
}
