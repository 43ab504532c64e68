/*
 * Formats a device's last calibration date as a short date string. It returns "---" for a null
 * value or for a device that does not require calibration. It returns the "Never" resource when
 * the date matches either of two sentinel values.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using LORRIRIA.Properties;
using LORRIRIA;
using static VelleNix.Device;
using MTCommon.Extensions;
using DateTimeExtensions = MTCommon.Extensions.DateTimeExtensions;

namespace LORRIRIA
{
    sealed partial class DeviceToCalDateStringConverter : System.Windows.Data.IValueConverter
    {
        private static readonly DeviceToCalDateStringConverter instance = new DeviceToCalDateStringConverter();
        public static DeviceToCalDateStringConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) { return "---"; }
            // This is a direct cast, so a non-Device value throws InvalidCastException.
            Device dev = (Device)value;
            if (!dev.Features.RequiresCalibration) { return "---"; }

            DateTime calDate = dev.CalibrationDate;
            // Both sides are compared in UTC, so a local-time date equal to a sentinel is still
            // recognized.
            if (calDate.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || calDate.ToUniversalTime() == DateTimeExtensions.MinValueUTC)
            {
                return Resources.Never;
            }
            else
            {
                return calDate.ToString(Helpers.GetShortDateFormat());
            }
        }
    }
}
