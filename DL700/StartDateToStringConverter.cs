/*
 * Turns a bound device into the text shown for its start date: the date formatted with the system
 * time zone abbreviation, or a placeholder when the date equals either of two sentinel values. A
 * device whose push button start is available and enabled shows Unknown for a sentinel date; any
 * other device shows Never. StartDateToStringMultiConverter applies the same rules for bindings
 * that supply the date separately.
 */
using VelleNix;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;
using MTCommon.Extensions;
using DateTimeExtensions = MTCommon.Extensions.DateTimeExtensions;

namespace LORRIRIA
{
    public sealed class StartDateToStringConverter : IValueConverter
    {
        private static readonly StartDateToStringConverter instance = new StartDateToStringConverter();

        /// <summary>
        /// Gets the converter instance.
        /// </summary>
        public static StartDateToStringConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a device's start date to a display string
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Device device = value as Device;
            if (device == null)
                return String.Empty; 

            DateTime startDate = device.StartDate;

            // Pauses an attached debugger when the date's kind is unspecified, because
            // ToUniversalTime below then treats it as local time and the sentinel comparison can
            // miss.
            if (startDate.Kind == DateTimeKind.Unspecified)
            {
                if(System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            if (startDate.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || startDate.ToUniversalTime() == DateTimeExtensions.MinValueUTC)
            {
                // Unknown is returned only when all three push-button conditions hold; every other
                // case falls through to Never.
                if (device.Features.HasPushButtonStart)
                {
                    if (device.Features.PushbuttonType == Device.DevicePushbuttonType.AlwaysEnabled
                        || device.Features.PushbuttonType == Device.DevicePushbuttonType.ConfigurableEnabledOrDisabled)
                    {
                        if (device.IsPushbuttonEnabled)
                            return Properties.Resources.Unknown;
                    }
                }

                return Properties.Resources.Never;
            }


            // The date is formatted as stored, without converting it to local time first.
            return startDate.ToString(Helpers.GetDateTimeFormat()) + ' ' + MTTimeZone.GetSystemTimezoneAbbreviation();
        }

        /// <summary>
        /// Conversion back is not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
