/*
 * Converts the first bound value to its IsCloudEnabled() result when it is a Device, and to null
 * otherwise. ConvertBack throws, so the binding can only flow from source to target.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;

namespace LORRIRIA
{
    public sealed partial class DeviceToCloudPresenceConverter : IMultiValueConverter
    {
        private static readonly DeviceToCloudPresenceConverter instance = new DeviceToCloudPresenceConverter();
        public static DeviceToCloudPresenceConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values must contain at least one element, since index 0 is read without a length
            // check.
            if (!(values[0] is VelleNix.Device))
            {
                return null;
            }

            return ((VelleNix.Device)values[0]).IsCloudEnabled();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
