/*
 * Shows when a device's next calibration is due: one year after its last calibration date, as a
 * short date. It returns "---" for a null value or for a device that does not require calibration.
 * It returns the "Required" resource when the date is one of the two sentinels that mean it was
 * never calibrated.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using LORRIRIA.Properties;
using LORRIRIA;
using static VelleNix.Device;

namespace LORRIRIA
{
    sealed partial class DeviceToNextCalDueDateStringConverter : System.Windows.Data.IValueConverter
    {
        private static readonly DeviceToNextCalDueDateStringConverter instance = new DeviceToNextCalDueDateStringConverter();
        public static DeviceToNextCalDueDateStringConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) { return "---"; }
            Device dev = (Device)value;
            if (!dev.Features.RequiresCalibration) { return "---"; }

            DateTime calDate = dev.CalibrationDate; 
            // Both sides are compared in UTC, so a local-time date equal to a sentinel is still
            // recognized.
            if (calDate.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || calDate.ToUniversalTime() == MTCommon.Extensions.DateTimeExtensions.MinValueUTC)
            {
                return Resources.Required;
            }
            else
            {
                // The due interval is fixed at one calendar year for every device.
                return calDate.AddYears(1).ToString(Helpers.GetShortDateFormat());
            }
        }
    }
}
