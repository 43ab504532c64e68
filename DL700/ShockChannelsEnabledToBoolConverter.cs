using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// converter object used to convert the enabled shock channels to a bool
    /// </summary>
    internal sealed class ShockChannelsEnabledToBoolConverter : IValueConverter
    {
        private static readonly ShockChannelsEnabledToBoolConverter instance = new ShockChannelsEnabledToBoolConverter();

        /// <summary>
        /// The converter instance.
        /// </summary>
        public static ShockChannelsEnabledToBoolConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// converts the values
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Anything that is not a Device, including null, yields UnsetValue so that the binding
            // falls back to its own default.
            if (value == null || !(value is Device))
                return DependencyProperty.UnsetValue;

            // Devices without a configurable shock recording mode always give false; otherwise
            // true when at least one acceleration channel is enabled.
            return (value as Device).Features.HasConfigurableShockRecordingMode ? (value as Device).Channels.Where(x => x.SensorUnit.Type == UnitType.Acceleration).Any(x => x.Enabled) : false;
        }

        /// <summary>
        /// The convert back value
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
