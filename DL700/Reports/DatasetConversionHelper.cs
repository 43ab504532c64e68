using VelleNix;
using System.Linq;
using System.Collections.Generic;
using System;
using VelleNix.Channels;
using VelleNix.Units;

namespace LORRIRIA.Reports
{
    public class DatasetConversionHelper
    {
        /// <summary>
        /// Converts all of the readings in the current range with the given dataset, channel, and unit
        /// </summary>
        /// <param name="readings">The current set of readings to be converted to the new unit</param>
        /// <param name="set">Dataset to get readings from</param>
        /// <param name="channel">Channel number to convert</param>
        /// <param name="toUnit">Destination unit</param>
        /// <param name="resolution">The resolution to round to</param>
        public static void ConvertChannelReadings(IList<DBox> readings, Dataset set, int channel, Unit toUnit, double resolution)
        {
            var chan = set.Device.Channels[channel];
            // unit to convert from
            var fromUnit = chan.SensorUnit;
            // list containing all of the conversion arguments required to convert from the current sensor unit to the requested converted unit
            var conversionArguments = fromUnit.GetChannelUnitConversionArguments(toUnit, chan).ToList();
            // The thermocouple type follows the channel-specific arguments. If the channel is not
            // an IThermocoupleChannel, the cast yields null and this line throws.
            if (fromUnit.Type == UnitType.Thermocouple)
                conversionArguments.Add((set.Device.Channels[channel] as IThermocoupleChannel).ThermocoupleType);

            // Ambient compensation applies only to temperature units whose ambient channel is
            // enabled. Otherwise the plain loop below is used.
            if (fromUnit is ITemp && set.Device.Channels[set.Device.GetAmbientChannelIndex(channel)].Enabled)
            {
                int ambientChannel = set.Device.GetAmbientChannelIndex(channel);
                Channel ambient = set.Device.Channels[ambientChannel];
                conversionArguments.Add(0);
                conversionArguments.Add(ambient.DisplayUnit as Temperature);
                // The ambient value sits second to last and its unit last, the same order
                // ConvertSingleReading uses. The 0 added above only reserves this slot, which is
                // overwritten for every reading.
                int argumentIndex = conversionArguments.Count - 2;
                for (int i = 0; i < set.Readings.Count; ++i)
                {
                    conversionArguments[argumentIndex] = ambient.ConvertToDisplayUnit(set.Readings[i].ChannelValues[ambientChannel].Value);
                    // ToArray takes a fresh copy each pass, so each conversion sees the ambient
                    // value of its own reading. readings must have at least as many entries as
                    // set.Readings.
                    readings[i].Value = ConvertAndRound(set.Readings[i].ChannelValues[channel].Value, fromUnit, toUnit, resolution, conversionArguments.ToArray());
                }
                return;
            }
            if (toUnit is RateUnit)
                conversionArguments.Add(set.Device.ReadingRate.Seconds);

            for (int i = 0; i < set.Readings.Count; ++i)
            {
                readings[i].Value = ConvertAndRound(set.Readings[i].ChannelValues[channel].Value, fromUnit,
                    toUnit, resolution, conversionArguments.ToArray());
            }
        }
        /// <summary>
        /// Converts the reading at the given index in the current range with the given dataset, channel, and unit
        /// </summary>
        /// <param name="index">The index of the value in the range to be converted</param>
        /// <param name="set">Dataset to get readings from</param>
        /// <param name="channel">Channel number to convert</param>
        /// <param name="toUnit">Destination unit</param>
        /// <param name="resolution">The resolution to round to</param>
        public static double ConvertSingleReading(int index, Dataset set, int channel,
            Unit toUnit, double resolution = 0)
        {
            return ConvertSingleReading(set.Readings[index], set, channel, toUnit, resolution);
        }

        public static double ConvertSingleReading(Device.ReadingValue reading, Dataset set,
            int channel, Unit toUnit, double resolution = 0)
        {
            var chan = set.Device.Channels[channel];
            // unit to convert from
            var fromUnit = chan.SensorUnit;
            // list containing all of the conversion arguments required to convert from the current sensor unit to the requested converted unit
            var conversionArguments = fromUnit.GetChannelUnitConversionArguments(toUnit, chan).ToList();
            if (fromUnit.Type == UnitType.Thermocouple)
                conversionArguments.Add((set.Device.Channels[channel] as IThermocoupleChannel).ThermocoupleType);

            if (fromUnit is ITemp && set.Device.Channels[set.Device.GetAmbientChannelIndex(channel)].Enabled)
            {
                int ambientChannel = set.Device.GetAmbientChannelIndex(channel);
                Channel ambient = set.Device.Channels[ambientChannel];
                conversionArguments.Add(ambient.ConvertToDisplayUnit(reading.ChannelValues[ambientChannel].Value));
                conversionArguments.Add(ambient.DisplayUnit as Temperature);
            }
            if (toUnit is RateUnit)
                conversionArguments.Add(set.Device.ReadingRate.Seconds);

            return ConvertAndRound(reading.ChannelValues[channel].Value, fromUnit, toUnit, resolution, conversionArguments.ToArray());
        }

        static double Round(double value, Unit toUnit, Channel channel)
        {
            if (channel.HasThermocouple && (channel.DisplayUnit == toUnit))
                return channel.Round(value);
            else
                return value;
        }
        /// <summary>
        /// Convert reads the arguments by position, so the order in which callers append them
        /// matters.
        /// </summary>
        private static double ConvertAndRound(double value, Unit fromUnit, Unit toUnit, double resolution, params object[] arguments)
        {
            value = fromUnit.Convert(value, toUnit, arguments);
            if (resolution > 0)
                value = (Math.Round((value / resolution), 0)) * resolution;
            return value;
        }
    }
}
