/*
 * Turns a humidity ratio into relative humidity for a math channel. The channel starts in the RH
 * unit and accepts only units of the same type, or units whose type RH lists as a conversion type.
 * UpdateUnit always pins the view base unit to RH, and switches the display unit only when the new
 * one is valid and different. Conversion computes RH from dry-bulb temperature, ratio and
 * pressure, then converts it to the chosen unit, passing the dry-bulb temperature in Celsius as
 * extra context.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public class RHMathChannel : HumidityRatioMathChannel
    {
        private readonly Unit _defaultUnit = HumidityRH.Instance;

        public RHMathChannel()
        {
            Title = _defaultUnit.Description;
            ViewBaseUnit = _defaultUnit;
            Unit = _defaultUnit;
            // Runs after Unit is assigned, so the rounding digits are taken from the RH unit.
            UpdatePrecisionResolution();
        }

        protected RHMathChannel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string Description
        {
            get { return MathChannelRes.RHChannelDesc; }
        }

        protected override void UpdatePrecisionResolution()
        {
            int round = Unit?.RoundDigits ?? 2; //prevent crash if unit is not set yet
            var rounding = new PrecisionResolution(round);
            Precision = rounding.Precision;
            Resolution = rounding.Resolution;
        }

        protected override bool ValidateUnit(Unit newUnit)
        {
            if (newUnit == null)
                return false;
            // A unit of the same type is accepted directly; otherwise its type must appear in the
            // RH unit's conversion types.
            return newUnit.Type == _defaultUnit.Type ? true : _defaultUnit.ConversionTypes.Contains(newUnit.Type);
        }

        protected override bool UpdateUnit(Unit baseUnit, Unit viewUnit)
        {
            ViewBaseUnit = _defaultUnit;
            var doUpdateRefs = ValidateUnit(viewUnit) && viewUnit != Unit;
            if (doUpdateRefs)
                Unit = viewUnit;
            return doUpdateRefs;
        }

        protected override double ConvertFromHumidityRatio(double humidityRatio, double dryBulbTemperatureCelsius, double wetBulbTemperatureCelsius, double pressurePascals)
        {
            // The calculator result is multiplied by 100 before any unit conversion, so 0.45
            // becomes 45.
            double value = _calc.GetRelHumFromHumRatio(dryBulbTemperatureCelsius, humidityRatio, pressurePascals) * 100;
            if (Unit != _defaultUnit)
                value = _defaultUnit.Convert(value, Unit, new object[] { dryBulbTemperatureCelsius, TemperatureC.Instance });
            return value;
        }
    }
}
