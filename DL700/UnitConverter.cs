/*
 * Converts a channel reading from the channel's display or sensor unit into the preferred or
 * engineering unit, snapping it to the channel's resolution, and converts edited values back.
 * Convert stores the channel, units, flags and reading interval in fields, and ConvertBack reads
 * those same fields, so ConvertBack depends on a prior Convert call on the same instance.
 * GetPreferenceUnit picks the target unit from the channel and user preferences. UnitExtensions
 * builds unit lists that add engineering and rate units, and compares units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using ObdaLio;
using VelleNix.Configuration;
using MTCommon.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    public class UnitConverter : IMultiValueConverter
    {
        /// <summary>
        /// These fields carry state from the last Convert call into ConvertBack.
        /// </summary>
        private Channel channel;
        Unit toUnit, fromUnit;
        bool useDisplayUnit, engUnitEnabled;
        double readingIntervalSeconds;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is the reading, values[1] the channel, and the parameter must parse as a
            // bool that selects display unit over sensor unit.
            if (values[0] == null || values[1] == null || parameter == null || !bool.TryParse(parameter.ToString(), out useDisplayUnit))
                return null;

            toUnit = null;
            channel = values[1] as Channel;

            double reading = 0;
            int precision = 2;
            double resolution = 0;

            if (channel == null || !double.TryParse(values[0].ToString(), out reading))
                return null;

            // Optional third value is the reading interval in seconds, defaulting to 1 if it does
            // not parse; if fewer values are given, the field keeps its previous value.
            if (values.Length >= 3 && !double.TryParse(values[2].ToString(), out readingIntervalSeconds))
            {
                readingIntervalSeconds = 1;
            }

            // Optional fourth value turns on engineering units when it is an enabled
            // EngineeringUnitStatus.
            if (values.Length >= 4 && values[3] != null && values[3] is EngineeringUnitStatus)
                engUnitEnabled = (values[3] as EngineeringUnitStatus).Enabled;
            else
                engUnitEnabled = false;

            toUnit = GetPreferenceUnit(channel, useDisplayUnit, engUnitEnabled);
            // Optional fifth value sets precision; if it fails to parse, the target unit's
            // RoundDigits is used, and with fewer than five values precision stays 2.
            if (values.Length >= 5 && !int.TryParse(values[4].ToString(), out precision))
                precision = toUnit.RoundDigits;

            // Thermocouple channels measure resolution against the display unit, other channels
            // against the sensor unit.
            Unit resolutionUnit = channel.HasThermocouple ? channel.DisplayUnit : channel.SensorUnit;
            List<object> args = new List<object>();

            //if toUnit is not available, format to the precision
            if (!resolutionUnit.ConversionTypes.Contains(toUnit.Type) && !engUnitEnabled)
            {
                // The unit cannot convert to the target, so resolution comes from precision alone,
                // e.g. precision 2 gives 0.01.
                resolution = Math.Pow(10, -precision);
            }
            else
            {
                // Resolution is the channel resolution scaled by the gain between the resolution
                // unit and the target unit, and precision then follows from that resolution.
                args.AddRange(resolutionUnit.GetChannelUnitConversionArguments(toUnit, channel));

                if (toUnit is RateUnit || (toUnit is EngineeringUnit && (toUnit as EngineeringUnit).ReferenceUnit is RateUnit))
                    args.Add(readingIntervalSeconds);

                // Resolution is based on sensor unit
                resolution = channel.Resolution * resolutionUnit.GetRelativeGain(toUnit, args.ToArray());
                precision = resolution.GetPrecision();

                // A whole-number resolution in engineering units would show no decimals, so
                // precision is taken from converting one source unit instead, and resolution is
                // reset to match.
                if (toUnit is EngineeringUnit && precision == 0)
                {
                    precision = Math.Max(precision, resolutionUnit.Convert(1, toUnit, args.ToArray()).GetPrecision());
                    resolution = Math.Pow(10, -precision);
                }
            }

            // Take from display or sensor channel unit
            if (useDisplayUnit)
                fromUnit = channel.DisplayUnit;
            else
                fromUnit = channel.SensorUnit;


            // Earlier arguments were built for the resolution unit, so they are rebuilt for the
            // actual source unit.
            args.Clear();
            args.AddRange(fromUnit.GetChannelUnitConversionArguments(toUnit, channel));

            if (channel.HasThermocouple)
            {
                if (!useDisplayUnit)
                {
                    // Sensor-unit thermocouple readings need the thermocouple type to convert.
                    args.Add((channel as IThermocoupleChannel).ThermocoupleType);
                }
            }
            else
            {
                // Non-thermocouple readings are rounded by the channel before converting.
                reading = channel.Round(reading);
            }

            if (fromUnit is ITemp)
            {
                // Temperature conversions receive a reference temperature of 0 in Celsius,
                // matching the reference ConvertBack uses.
                args.Add(0);
                args.Add(VelleNix.Units.TemperatureC.Instance);
            }

            // If toUnit is a rate unit then convert to per second
            if (toUnit is RateUnit)
            {
                args.Add(readingIntervalSeconds);
            }

            // Clamped to 0 through 15 because Math.Round rejects digit counts outside that range.
            precision = Math.Max(precision, 0);
            precision = Math.Min(precision, 15);

            reading = fromUnit.Convert(reading, toUnit, args.ToArray());
            // Snaps to a multiple of resolution, e.g. 12.3456 with resolution 0.01 becomes
            // 1234.56, rounds to 1235, and gives 12.35; Math.Round here rounds midpoints to even.
            reading = Math.Round(reading / resolution, 0) * resolution;

            // Rounding again removes floating-point leftovers from the multiplication, such as
            // 12.350000000000001.
            return Math.Round(reading, precision);
        }

        /// <summary>
        /// Gets the preference unit from the channel
        /// </summary>
        /// <param name="channel">Channel to get the preference unit from</param>
        /// <param name="useDispUnit">flag for whether or not to use the dispay unit</param>
        /// <param name="engineeringUnitEnabled">flat for whether or not the engineering units are enabled</param>
        /// <returns></returns>
        public static Unit GetPreferenceUnit(Channel channel, bool useDispUnit, bool engineeringUnitEnabled)
        {
            // An enabled engineering unit wins unless it is only the plain wrapper around the
            // display unit's base.
            if (channel.HasEngineeringUnits && engineeringUnitEnabled)
            {
                if (channel.EngineeringUnit != null && !channel.EngineeringUnit.Equals(new EngineeringUnit(channel.DisplayUnit.Base)))
                    return channel.EngineeringUnit;
            }

            Unit prefUnit = null;
            Unit prefBaseUnit = channel.SensorUnit;
            // The preference entry is found by matching its name to the description of the sensor
            // unit's type.
            UnitItem item = Preferences.Units.FirstOrDefault(x => x.Name == prefBaseUnit.Type.GetDescription());
            if (item != null)
            {
                // PrefIndex must be above zero and inside Subitems, so index 0 leaves the display
                // unit in place.
                if (item.PrefIndex > 0 && item.Subitems.Count > item.PrefIndex)
                {
                    object pref = item.Subitems[item.PrefIndex];
                    if (pref != null)
                    {
                        Unit pUnit = pref as Unit;
                        // Pressure preferences are never applied here.
                        if (pUnit.Type != UnitType.AbsolutePressure && pUnit.Type != UnitType.GaugePressure)
                        {
                            // Thermocouple channels take the preference only when both it and the
                            // display unit are temperature, or when neither side involved is
                            // temperature.
                            if (!channel.HasThermocouple ||
                                ((channel.DisplayUnit.Type == pUnit.Type && pUnit.Type == UnitType.Temperature) ||
                                (!useDispUnit && (channel.DisplayUnit.Type != UnitType.Temperature)) || (useDispUnit && channel.DisplayUnit.Type != UnitType.Temperature && pUnit.Type != UnitType.Temperature)))
                            {
                                prefUnit = pUnit;
                            }
                        }
                    }
                }
            }

            if (prefUnit == null)
                prefUnit = channel.DisplayUnit;

            return prefUnit;
        }

        /// <summary>
        /// Reverses Convert using the units and flags it stored, returning the reading and the
        /// channel in the same order Convert received them.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            var retVal = new object[2];
            double reading = (double)value;
            List<object> args = new List<object>();
            if (channel.HasThermocouple)
            {
                // For a sensor-side thermocouple voltage target, the value is snapped to
                // resolution and converted to voltage with the thermocouple type and a 0 Celsius
                // reference.
                if (toUnit.Type == UnitType.Voltage && !useDisplayUnit)
                {
                    double resolution = channel.Resolution * channel.DisplayUnit.GetRelativeGain(toUnit);
                    reading = Math.Round(reading / resolution, 0) * resolution;
                    reading = (toUnit as Temperature).ConvertReadingToVoltage(reading, (channel as IThermocoupleChannel).ThermocoupleType,
                        defaultRefTemp: 0, refTempUnit: VelleNix.Units.TemperatureC.Instance, sensorUnit: channel.SensorUnit as VoltageTC);
                }
                else
                {
                    // Other thermocouple cases convert straight from the target unit back to the
                    // source unit.
                    reading = toUnit.Convert(reading, fromUnit);
                }

                if (useDisplayUnit)
                {
                    reading = channel.Round(reading);
                }
            }
            else
            {
                // Non-thermocouple values rebuild the same temperature and rate arguments as
                // Convert, but for the reverse direction, then round through the channel.
                args.AddRange(toUnit.GetChannelUnitConversionArguments(fromUnit, channel));

                // Temperature
                if (fromUnit is ITemp)
                {
                    args.Add(0);
                    args.Add(VelleNix.Units.TemperatureC.Instance);
                }

                if (toUnit is RateUnit)
                {
                    args.Add(readingIntervalSeconds);
                }

                reading = toUnit.Convert(reading, fromUnit, args.ToArray());

                reading = channel.Round(reading);
            }
            retVal[1] = channel;
            retVal[0] = reading;
            return retVal;
        }
    }

    public static class UnitExtensions
    {
        /// <summary>
        /// Gets the conversions for a unit and subunits from engineering units.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static IEnumerable<Unit> AllConversionsEU(this Unit unit)
        {
            // The unit's own conversions come first, followed, for each preference engineering
            // unit of the same type, by that unit and units derived from its conversions with a
            // different base; the result is concatenated lazily.
            var conversions = unit.AllConversions;
            var engUnits = Enumerable.Where<EngineeringUnit>(Preferences.EngineeringUnits, x => x.ReferenceUnit.Type == unit.Type).ToList<Unit>();

            var engUnitConversions = new List<Unit>();
            if (engUnits.Count > 0)
            {
                foreach (var eUnit in engUnits)
                {
                    engUnitConversions.Add(eUnit);
                    engUnitConversions.AddRange(eUnit.AllConversions.Where(x => x.Base != eUnit.Base).Select(tUnit => tUnit.GetDerivedUnit(eUnit as EngineeringUnit)).ToArray());
                }
            }
            return conversions.Concat(engUnitConversions);
        }

        /// <summary>
        /// Gets the Unit conversions with rate conversions
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static IEnumerable<Unit> AllConversionsWithRateUnits(this Unit unit)
        {
            // Add derived engineering units for this unit
            List<Unit> convs = new List<Unit>();
            // Order is the unit, its rate units, then each matching engineering unit followed by
            // its rate units.
            convs.Add(unit);
            convs.AddRange(RateUnit.GetRateUnits(unit));
            foreach (var eUnit in Preferences.EngineeringUnits.Where(x => x.ReferenceUnit.Type == unit.Type).ToList<Unit>())
            {
                convs.Add(eUnit);
                convs.AddRange(RateUnit.GetRateUnits(eUnit));
            }
            return convs;
        }

        /// <summary>
        /// Uses type to determine if two units are the same type.
        /// </summary>
        /// <param name="unit">Unit being compared to otherUnit</param>
        /// <param name="otherUnit">Unit unit gets compared to</param>
        public static bool Matches(this Unit unit, Unit otherUnit)
        {
            // Same reference, including both null, matches; a null unit against a non-null one
            // does not; otherwise Equals decides.
            if (unit == otherUnit)
                return true;
            if (unit != null)
                return unit.Equals(otherUnit);
            return false;
        }
    }
}
