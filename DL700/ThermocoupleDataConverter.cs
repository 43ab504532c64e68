/*
 * Builds a range label for a channel, holding its minimum, its maximum and a unit, using
 * Resources.UnitRangeFormat. The first multi-binding value must be a Channel; otherwise the result
 * is null. The limits come from channel.GetRange, and the unit depends on the channel's
 * thermocouple type and alarm settings.
 */
using VelleNix;
using VelleNix.Channels;
using VelleNix.Configuration;
using LORRIRIA.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    internal sealed class ThermocoupleDataConverter : IMultiValueConverter
    {
        private static readonly ThermocoupleDataConverter instance = new ThermocoupleDataConverter();

        public static ThermocoupleDataConverter Instance { get { return instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Channel channel = values[0] as Channel;
            if (channel == null) { return null; }

            // Channels without a thermocouple count as type None, so the unit choice below works
            // for every channel. The cast relies on every channel with HasThermocouple set
            // implementing IThermocoupleChannel.
            ThermocoupleTypes tcType = channel.HasThermocouple ? ((IThermocoupleChannel) channel).ThermocoupleType : ThermocoupleTypes.None;
            string unitString = String.Empty;
            // Temperature thermocouples, and channels with BoardWAlarmSettingsParameter alarm
            // settings, use the display unit. All other channels, such as millivolt types or None,
            // use the raw sensor unit.
            if ((tcType != ThermocoupleTypes.None && tcType.IsTemperature()) || channel.AlarmSettingsConfigParameter is BoardWAlarmSettingsParameter)
            {
                unitString = channel.DisplayUnit.Label;
            }
            else
            {
                unitString = channel.SensorUnit.Label;
            }

            var range = channel.GetRange();
            return String.Format(Resources.UnitRangeFormat, range.Minimum, range.Maximum, unitString);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
