// Stand-in for PsychroLib (outside library, not served): the psychrometric functions the humidity-ratio
// and RH math channels call, in SI units, from the ASHRAE Handbook Fundamentals (2017), chapter 1.
using System;

namespace PsychroLib
{
    public enum UnitSystem { IP, SI }

    public class Psychrometrics
    {
        private const double TriplePointWater = 0.01;   // °C
        private const double FreezingPointWater = 0.0;  // °C
        private const double MinHumRatio = 1e-7;        // kg_H2O kg_Air⁻¹
        private const double MolarMassRatio = 0.621945; // water / dry air

        public Psychrometrics(UnitSystem unitSystem)
        {
            if (unitSystem != UnitSystem.SI)
                throw new NotSupportedException("Only SI units are supported");
        }

        /// <summary>Saturation vapour pressure [Pa] over ice or liquid water at a dry-bulb temperature [°C] (eqs. 5 and 6).</summary>
        public double GetSatVapPres(double TDryBulb)
        {
            if (TDryBulb < -100 || TDryBulb > 200)
                throw new ArgumentOutOfRangeException(nameof(TDryBulb), "Dry bulb temperature is outside range [-100, 200]");
            double T = TDryBulb + 273.15;
            double lnPws = TDryBulb <= TriplePointWater
                ? -5.6745359E+03 / T + 6.3925247 - 9.677843E-03 * T + 6.2215701E-07 * T * T + 2.0747825E-09 * T * T * T - 9.484024E-13 * T * T * T * T + 4.1635019 * Math.Log(T)
                : -5.8002206E+03 / T + 1.3914993 - 4.8640239E-02 * T + 4.1764768E-05 * T * T - 1.4452093E-08 * T * T * T + 6.5459673 * Math.Log(T);
            return Math.Exp(lnPws);
        }

        /// <summary>Humidity ratio of saturated air [kg kg⁻¹] (eq. 23).</summary>
        public double GetSatHumRatio(double TDryBulb, double Pressure)
        {
            double satVapPres = GetSatVapPres(TDryBulb);
            return Math.Max(MolarMassRatio * satVapPres / (Pressure - satVapPres), MinHumRatio);
        }

        /// <summary>Humidity ratio [kg kg⁻¹] from dry-bulb and wet-bulb temperatures [°C] and pressure [Pa] (eqs. 33 and 35).</summary>
        public double GetHumRatioFromTWetBulb(double TDryBulb, double TWetBulb, double Pressure)
        {
            if (TWetBulb > TDryBulb)
                throw new ArgumentException("Wet bulb temperature is above dry bulb temperature");
            double wsStar = GetSatHumRatio(TWetBulb, Pressure);
            double humRatio = TWetBulb >= FreezingPointWater
                ? ((2501 - 2.326 * TWetBulb) * wsStar - 1.006 * (TDryBulb - TWetBulb)) / (2501 + 1.86 * TDryBulb - 4.186 * TWetBulb)
                : ((2830 - 0.24 * TWetBulb) * wsStar - 1.006 * (TDryBulb - TWetBulb)) / (2830 + 1.86 * TDryBulb - 2.1 * TWetBulb);
            return Math.Max(humRatio, MinHumRatio);
        }

        /// <summary>Partial pressure of water vapour [Pa] from humidity ratio [kg kg⁻¹] and pressure [Pa] (eq. 20).</summary>
        public double GetVapPresFromHumRatio(double HumRatio, double Pressure)
        {
            if (HumRatio < 0)
                throw new ArgumentOutOfRangeException(nameof(HumRatio), "Humidity ratio is negative");
            double boundedHumRatio = Math.Max(HumRatio, MinHumRatio);
            return Pressure * boundedHumRatio / (MolarMassRatio + boundedHumRatio);
        }

        /// <summary>Relative humidity [0-1] from dry-bulb temperature [°C], humidity ratio [kg kg⁻¹] and pressure [Pa] (eq. 12).</summary>
        public double GetRelHumFromHumRatio(double TDryBulb, double HumRatio, double Pressure)
        {
            return GetVapPresFromHumRatio(HumRatio, Pressure) / GetSatVapPres(TDryBulb);
        }
    }
}
