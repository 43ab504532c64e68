/*
 * Produces the same start-date text as StartDateToStringConverter, but from a multi-binding whose
 * first value is the device and whose second is the start date. Missing, short or wrongly typed
 * inputs yield an empty string rather than an error. A date equal to either sentinel becomes
 * Never, or Unknown for a device whose push button start is available and enabled.
 */
using VelleNix;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class StartDateToStringMultiConverter : IMultiValueConverter
    {
        private static readonly StartDateToStringMultiConverter instance = new StartDateToStringMultiConverter();

        /// <summary>
        /// Gets the converter instance.
        /// </summary>
        public static StartDateToStringMultiConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a device and its start date to a display string
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Guards against a binding that supplies fewer than two values; values after the
            // second are ignored.
            if (values.Length < 2)
                return String.Empty;

            Device device = values[0] as Device;
            if (device == null)
                return String.Empty;

            // Rejects a date that is null or not a DateTime, such as DependencyProperty.UnsetValue
            // while a source is unresolved, so the unboxing cast below cannot throw.
            if (!(values[1] is DateTime))
                return String.Empty;

            DateTime startDate = (DateTime)values[1];

            // ToUniversalTime treats an unspecified kind as local, which can shift the date past
            // the sentinel checks; the break flags such values while debugging.
            if (startDate.Kind == DateTimeKind.Unspecified)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            if (startDate.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || startDate.ToUniversalTime() == MTCommon.Extensions.DateTimeExtensions.MinValueUTC)
            {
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


            return startDate.ToString(Helpers.GetDateTimeFormat()) + ' ' + MTTimeZone.GetSystemTimezoneAbbreviation();
        }

        /// <summary>
        /// Conversion back is not supported
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
