/*
 * Decides whether a channel may be toggled off. It reads a device and a channel from a
 * multi-binding and returns true only for channels that can be disabled. For temperature channels
 * it also requires that no channel on the device has a thermocouple. One shared instance is
 * exposed for bindings.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;

namespace LORRIRIA
{
    public sealed class ChannelToggleableToBooleanConverter : IMultiValueConverter
    {
        private static readonly ChannelToggleableToBooleanConverter instance = new ChannelToggleableToBooleanConverter();

        public static ChannelToggleableToBooleanConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two bound values gives false instead of failing on the index.
            if (values.Length < 2)
            {
                return false;
            }

            var device = values[0] as Device;
            var channel = values[1] as Channel;
            // A value that is null or of the wrong type also gives false.
            if (device is null || channel is null)
            {
                return false;
            }

            if (channel.CanBeDisabled)
            {
                // Example: a disableable temperature channel gives false if any channel on the
                // device reports a thermocouple. It gives true only when none do.
                if (channel.SensorUnit.Type == UnitType.Temperature)
                {
                    //are any thermocouple inputs connected to this sensor
                    return !device.Channels.Any(a => a.HasThermocouple);
                }
                return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
