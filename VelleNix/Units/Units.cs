/*
 * Defines the plain unit singletons. Each passes a base, type, label, name, gain, offset and
 * rounding to Unit, which converts a value within a type by going through that type's reference
 * unit. Gauge and absolute pressure convert into each other in Unit.ConvertType by adding or
 * taking off one standard atmosphere. Temperature and VoltageTC override ConvertType so that
 * temperatures and thermocouple voltages convert into each other through a ThermocoupleInfo emf
 * table. Both take the cold junction temperature from the conversion arguments by way of
 * ColdJunctionCelsius.
 */
namespace VelleNix.Units
{
    using System;
    using System.Linq;
    using VelleNix.Configuration;

    // Plain units. Reference units: kelvin, pascal, ampere, volt, metre; the rest have no conversions.

    /// <summary>A temperature unit (reference: kelvin).</summary>
    [Serializable]
    public abstract class Temperature : Unit
    {
        /// <summary>
        /// All four temperature units share the Temperature type and round to one digit, so they
        /// convert into each other through kelvin.
        /// </summary>
        protected Temperature(UnitBase b, string label, string name, double scale, double offset) : base(b, UnitType.Temperature, label, name, scale, offset, 1) { }

        /// <summary>
        /// The thermocouple voltage that a reading of this unit gives against a cold junction at <paramref name="defaultRefTemp"/> (in <paramref name="refTempUnit"/>),
        /// expressed in <paramref name="sensorUnit"/>.
        /// </summary>
        public double ConvertReadingToVoltage(double reading, ThermocoupleTypes tcType, double defaultRefTemp, Temperature refTempUnit, VoltageTC sensorUnit)
        {
            // GetMillivolts takes °C, so both the reading and the cold junction value are first
            // converted into Celsius.
            var info = ThermocoupleInfo.GetThermocoupleInfo(tcType);
            double millivolts = info.GetMillivolts(Convert(reading, TemperatureC.Instance)) - info.GetMillivolts(refTempUnit.Convert(defaultRefTemp, TemperatureC.Instance));
            // The emf difference is in millivolts; divided by 1000 it becomes volts, VoltageTC's
            // reference, and for TCMillivolts (gain 0.001) FromReference brings it back as
            // millivolts.
            return sensorUnit.FromReference(millivolts / 1000.0);
        }

        /// <summary>Into thermocouple voltage: arguments as for <see cref="VoltageTC"/> (type, cold junction value, its unit).</summary>
        protected override double ConvertType(double kelvin, Unit to, object[] args)
        {
            // Only an ITemp target is handled here; any other type goes to Unit.ConvertType, which
            // throws because a temperature is not a pressure type.
            if (!(to is ITemp))
                return base.ConvertType(kelvin, to, args);
            // The thermocouple type is the first ThermocoupleTypes among the arguments; with none,
            // the enum's zero value is looked up.
            var info = ThermocoupleInfo.GetThermocoupleInfo(args.OfType<ThermocoupleTypes>().FirstOrDefault());
            // When IsTemperature is false, the Celsius number passes through as millivolts: 25 °C
            // gives 0.025 V, which TCMillivolts shows as 25.
            if (!info.Type.IsTemperature())
                return (kelvin - 273.15) / 1000.0;
            // Otherwise the result is the emf at the hot end minus the emf at the cold junction,
            // in volts; with no cold junction argument the junction is taken as 0 °C.
            return (info.GetMillivolts(kelvin - 273.15) - info.GetMillivolts(VoltageTC.ColdJunctionCelsius(args))) / 1000.0;
        }
    }

    /// <summary>
    /// 25 °C is 25 + 273.15 = 298.15 K.
    /// </summary>
    [Serializable] public sealed class TemperatureC : Temperature { public static readonly TemperatureC Instance = new TemperatureC(); TemperatureC() : base(UnitBase.DegreesC, "°C", "Degrees Celsius", 1, 273.15) { } }
    /// <summary>
    /// 32 °F is 32·5/9 + 459.67·5/9 = 491.67·5/9 = 273.15 K; FromReference reverses it.
    /// </summary>
    [Serializable] public sealed class TemperatureF : Temperature { public static readonly TemperatureF Instance = new TemperatureF(); TemperatureF() : base(UnitBase.DegreesF, "°F", "Degrees Fahrenheit", 5.0 / 9.0, 459.67 * 5.0 / 9.0) { } }
    [Serializable] public sealed class TemperatureK : Temperature { public static readonly TemperatureK Instance = new TemperatureK(); TemperatureK() : base(UnitBase.Kelvin, "K", "Kelvin", 1, 0) { } }
    [Serializable] public sealed class TemperatureR : Temperature { public static readonly TemperatureR Instance = new TemperatureR(); TemperatureR() : base(UnitBase.Rankine, "°R", "Degrees Rankine", 5.0 / 9.0, 0) { } }

    /// <summary>The name older versions give degrees Fahrenheit.</summary>
    public static class Fahrenheits { public static TemperatureF Instance => TemperatureF.Instance; }

    /// <summary>Marks a unit whose values become temperatures through a thermocouple.</summary>
    public interface ITemp
    {
    }

    /// <summary>
    /// Thermocouple voltage (reference: volt). Converting into a temperature takes the thermocouple type and the cold
    /// junction temperature from the arguments: <c>ThermocoupleTypes, reference value, Temperature unit of that value</c>.
    /// </summary>
    [Serializable]
    public abstract class VoltageTC : Unit, ITemp
    {
        /// <summary>
        /// The type is Thermocouple, unlike Voltage or Temperature, so Unit.Convert sends every
        /// conversion into those types through ConvertType below.
        /// </summary>
        protected VoltageTC(UnitBase b, string label, string name, double scale) : base(b, UnitType.Thermocouple, label, name, scale, 0, 3) { }

        /// <summary>
        /// Listing Voltage and Temperature makes RelatedTo true against volt and temperature units
        /// and adds those units to AllConversions.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<UnitType> ConversionTypes => new[] { UnitType.Thermocouple, UnitType.Voltage, UnitType.Temperature };

        protected override double ConvertType(double volts, Unit to, object[] args)
        {
            // Volt units share this type's volt reference, so the value passes through: 5 TC mV is
            // 0.005 V, which Millivolts shows as 5 mV.
            if (to.Type == UnitType.Voltage)
                return volts;
            if (to.Type != UnitType.Temperature)
                return base.ConvertType(volts, to, args);
            var info = ThermocoupleInfo.GetThermocoupleInfo(args.OfType<ThermocoupleTypes>().FirstOrDefault());
            // This mirrors the Temperature case: with IsTemperature false, 25 mV is read as 25 °C
            // and returned as 298.15 K.
            if (!info.Type.IsTemperature())
                return TemperatureC.Instance.ToReference(volts * 1000.0);
            // The cold junction's emf is added to the measured one before GetTemperature reads the
            // table back into °C, which is the inverse of Temperature.ConvertType.
            double celsius = info.GetTemperature(volts * 1000.0 + info.GetMillivolts(ColdJunctionCelsius(args)));
            // Kelvin is returned because Unit.Convert next calls the target's FromReference, which
            // expects the temperature reference.
            return TemperatureC.Instance.ToReference(celsius);
        }

        /// <summary>The cold junction temperature (°C) in conversion arguments: a value followed by its Temperature unit; 0 °C if none.</summary>
        internal static double ColdJunctionCelsius(object[] args)
        {
            // The unit must follow its value, so only an index above 0 counts; null arguments, no
            // Temperature, or a unit at index 0 give 0 °C.
            int refUnit = Array.FindIndex(args ?? new object[0], a => a is Temperature);
            // With arguments { type, 77.0, TemperatureF.Instance }, the unit is at index 2, so 77
            // °F is read from index 1 and becomes 25 °C.
            return refUnit > 0 ? ((Temperature)args[refUnit]).Convert(System.Convert.ToDouble(args[refUnit - 1]), TemperatureC.Instance) : 0;
        }
    }

    /// <summary>
    /// Gain 0.001 means 1 mV is 0.001 V in the reference.
    /// </summary>
    [Serializable] public sealed class TCMillivolts : VoltageTC { public static readonly TCMillivolts Instance = new TCMillivolts(); TCMillivolts() : base(UnitBase.TCMillivolts, "mV", "Thermocouple millivolts", 0.001) { } }

    [Serializable] public sealed class HumidityRH : Unit { public static readonly HumidityRH Instance = new HumidityRH(); HumidityRH() : base(UnitBase.PercentRH, UnitType.Humidity, "%RH", "Relative Humidity", roundDigits: 1) { } }

    [Serializable]
    public class Pressure : Unit
    {
        /// <summary>
        /// The reference is the pascal and the gain is pascals per unit, with offset 0; the gauge
        /// flag only picks the type, so 0 psig → 0 Pa gauge → 101325 Pa absolute → 1.01325 bar.
        /// </summary>
        protected Pressure(UnitBase b, bool gauge, string label, string name, double pascals, int roundDigits) : base(b, gauge ? UnitType.GaugePressure : UnitType.AbsolutePressure, label, name, pascals, 0, roundDigits) { }

        /// <summary>
        /// Both pressure types are listed, so every absolute unit relates to every gauge one and
        /// AllConversions lists them all.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<UnitType> ConversionTypes => new[] { UnitType.AbsolutePressure, UnitType.GaugePressure };
    }

    [Serializable] public sealed class PSIA : Pressure { public static readonly PSIA Instance = new PSIA(); PSIA() : base(UnitBase.PSIA, false, "psia", "PSI absolute", 6894.757293168361, 3) { } }
    [Serializable] public sealed class BarsA : Pressure { public static readonly BarsA Instance = new BarsA(); BarsA() : base(UnitBase.BarsA, false, "bar", "Bars absolute", 1e5, 4) { } }
    [Serializable] public sealed class MillibarsA : Pressure { public static readonly MillibarsA Instance = new MillibarsA(); MillibarsA() : base(UnitBase.MillibarsA, false, "mbar", "Millibars absolute", 100, 1) { } }
    [Serializable] public sealed class PascalsA : Pressure { public static readonly PascalsA Instance = new PascalsA(); PascalsA() : base(UnitBase.PascalsA, false, "Pa", "Pascals absolute", 1, 0) { } }
    [Serializable] public sealed class KiloPascalsA : Pressure { public static readonly KiloPascalsA Instance = new KiloPascalsA(); KiloPascalsA() : base(UnitBase.KiloPascalsA, false, "kPa", "Kilopascals absolute", 1e3, 2) { } }
    [Serializable] public sealed class MegaPascalsA : Pressure { public static readonly MegaPascalsA Instance = new MegaPascalsA(); MegaPascalsA() : base(UnitBase.MegaPascalsA, false, "MPa", "Megapascals absolute", 1e6, 5) { } }
    /// <summary>
    /// The gain is one atmosphere in pascals, so 1 atm absolute → 101325 Pa → 0 Pa gauge → 0
    /// atm(g).
    /// </summary>
    [Serializable] public sealed class AtmospheresA : Pressure { public static readonly AtmospheresA Instance = new AtmospheresA(); AtmospheresA() : base(UnitBase.AtmospheresA, false, "atm", "Atmospheres absolute", StandardAtmosphere, 4) { } }
    [Serializable] public sealed class InchesHg : Pressure { public static readonly InchesHg Instance = new InchesHg(); InchesHg() : base(UnitBase.inHg, false, "inHg", "Inches of mercury", 3386.389, 2) { } }
    [Serializable] public sealed class MillimetersHg : Pressure { public static readonly MillimetersHg Instance = new MillimetersHg(); MillimetersHg() : base(UnitBase.mmHg, false, "mmHg", "Millimeters of mercury", 133.322387415, 1) { } }
    /// <summary>
    /// This has the same gain as PSIA, only the type differs: 0 psig → 101325 Pa absolute → about
    /// 14.696 psia.
    /// </summary>
    [Serializable] public sealed class PSIG : Pressure { public static readonly PSIG Instance = new PSIG(); PSIG() : base(UnitBase.PSIG, true, "psig", "PSI gauge", 6894.757293168361, 3) { } }
    [Serializable] public sealed class BarsG : Pressure { public static readonly BarsG Instance = new BarsG(); BarsG() : base(UnitBase.BarsG, true, "barg", "Bars gauge", 1e5, 4) { } }
    [Serializable] public sealed class PascalsG : Pressure { public static readonly PascalsG Instance = new PascalsG(); PascalsG() : base(UnitBase.PascalsG, true, "Pa(g)", "Pascals gauge", 1, 0) { } }
    [Serializable] public sealed class KiloPascalsG : Pressure { public static readonly KiloPascalsG Instance = new KiloPascalsG(); KiloPascalsG() : base(UnitBase.KiloPascalsG, true, "kPa(g)", "Kilopascals gauge", 1e3, 2) { } }
    [Serializable] public sealed class MegaPascalsG : Pressure { public static readonly MegaPascalsG Instance = new MegaPascalsG(); MegaPascalsG() : base(UnitBase.MegaPascalsG, true, "MPa(g)", "Megapascals gauge", 1e6, 5) { } }
    [Serializable] public sealed class AtmospheresG : Pressure { public static readonly AtmospheresG Instance = new AtmospheresG(); AtmospheresG() : base(UnitBase.AtmospheresG, true, "atm(g)", "Atmospheres gauge", StandardAtmosphere, 4) { } }

    [Serializable] public sealed class PPM : Unit { public static readonly PPM Instance = new PPM(); PPM() : base(UnitBase.PPM, UnitType.CO2, "ppm", "Parts per million", roundDigits: 0) { } }
    /// <summary>
    /// The reference is the ampere, so 20 mA is 0.02 A.
    /// </summary>
    [Serializable] public sealed class Amperes : Unit { public static readonly Amperes Instance = new Amperes(); Amperes() : base(UnitBase.Amperes, UnitType.Current, "A", "Amperes", 1, 0, 5) { } }
    [Serializable] public sealed class Milliamperes : Unit { public static readonly Milliamperes Instance = new Milliamperes(); Milliamperes() : base(UnitBase.Milliamperes, UnitType.Current, "mA", "Milliamperes", 1e-3, 0, 3) { } }
    /// <summary>
    /// The volt reference is shared with the thermocouple voltage conversions in
    /// VoltageTC.ConvertType.
    /// </summary>
    [Serializable] public sealed class Volts : Unit { public static readonly Volts Instance = new Volts(); Volts() : base(UnitBase.Volts, UnitType.Voltage, "V", "Volts", 1, 0, 4) { } }
    [Serializable] public sealed class Millivolts : Unit { public static readonly Millivolts Instance = new Millivolts(); Millivolts() : base(UnitBase.Millivolts, UnitType.Voltage, "mV", "Millivolts", 1e-3, 0, 2) { } }
    [Serializable] public sealed class Pulse : Unit { public static readonly Pulse Instance = new Pulse(); Pulse() : base(UnitBase.Pulses, UnitType.Pulses, "Pulses", "Pulses", roundDigits: 0) { } }
    [Serializable] public sealed class State : Unit { public static readonly State Instance = new State(); State() : base(UnitBase.Off, UnitType.State, "State", "State", roundDigits: 0) { } }
    [Serializable] public sealed class GForce : Unit { public static readonly GForce Instance = new GForce(); GForce() : base(UnitBase.G, UnitType.Acceleration, "g", "G-force", 9.80665, 0, 2) { } }
    /// <summary>
    /// PH and PhMillivolts have different types, so Convert between them reaches Unit.ConvertType
    /// and throws.
    /// </summary>
    [Serializable] public sealed class PH : Unit { public static readonly PH Instance = new PH(); PH() : base(UnitBase.PH, UnitType.Ph, "pH", "pH") { } }
    [Serializable] public sealed class PhMillivolts : Unit { public static readonly PhMillivolts Instance = new PhMillivolts(); PhMillivolts() : base(UnitBase.PhMV, UnitType.PhVoltage, "mV", "pH millivolts", roundDigits: 1) { } }
    /// <summary>
    /// 0.3048 metre per foot: 10 ft of sea water is 3.048 m.
    /// </summary>
    [Serializable] public sealed class FeetSea : Unit { public static readonly FeetSea Instance = new FeetSea(); FeetSea() : base(UnitBase.FeetSea, UnitType.WaterLevel, "ft", "Feet of sea water", 0.3048) { } }
    [Serializable] public sealed class MetersSea : Unit { public static readonly MetersSea Instance = new MetersSea(); MetersSea() : base(UnitBase.MetersSea, UnitType.WaterLevel, "m", "Meters of sea water", 1) { } }
    /// <summary>
    /// Lethality and PasteurizationUnits share a type with gain 1 and offset 0, so converting
    /// between them keeps the number unchanged.
    /// </summary>
    [Serializable] public sealed class Lethality : Unit { public static readonly Lethality Instance = new Lethality(); Lethality() : base(UnitBase.Lethality, UnitType.Lethality, "min", "Lethality (F0)") { } }
    [Serializable] public sealed class PasteurizationUnits : Unit { public static readonly PasteurizationUnits Instance = new PasteurizationUnits(); PasteurizationUnits() : base(UnitBase.PasteurizationUnits, UnitType.Lethality, "PU", "Pasteurization units") { } }
    /// <summary>
    /// Gain 0.01 means 50 % is 0.5 in the reference.
    /// </summary>
    [Serializable] public sealed class Percent : Unit { public static readonly Percent Instance = new Percent(); Percent() : base(UnitBase.Percent, UnitType.Percent, "%", "Percent", 0.01, 0, 1) { } }
    /// <summary>
    /// Typed TemperatureResistance, so Unit.Color draws it in the Temperature2 colour.
    /// </summary>
    [Serializable] public sealed class Ohms : Unit { public static readonly Ohms Instance = new Ohms(); Ohms() : base(UnitBase.Ohms, UnitType.TemperatureResistance, "Ω", "Ohms") { } }
    /// <summary>
    /// RSSI and DBM share a type with gain 1, so a conversion between them keeps the value.
    /// </summary>
    [Serializable] public sealed class RSSI : Unit { public static readonly RSSI Instance = new RSSI(); RSSI() : base(UnitBase.RSSI, UnitType.RSSI, "RSSI", "Signal strength", roundDigits: 0) { } }
    [Serializable] public sealed class DBM : Unit { public static readonly DBM Instance = new DBM(); DBM() : base(UnitBase.DBM, UnitType.RSSI, "dBm", "Decibel-milliwatts", roundDigits: 0) { } }

    /// <summary>No unit (values without a unit, or an unknown stored unit).</summary>
    [Serializable] public sealed class None : Unit { public static readonly None Instance = new None(); None() : base(UnitBase.Undefined, UnitType.Undefined, string.Empty, "None") { } }
}

namespace VelleNix.Units
{
    /// <summary>How a temperature converts into a thermocouple voltage: InverseCJC takes the cold junction's emf off.</summary>
    public enum TemperatureConversionMethod
    {
        Normal,
        InverseCJC,
    }
}
