using System;
using System.Globalization;
using System.Windows.Data;
using MTCommon.Extensions;

namespace LORRIRIA
{
    public sealed class ShortDateConverter : IValueConverter
    {
        private static readonly ShortDateConverter instance = new ShortDateConverter();

        /// <summary>
        /// Gets the converter instance.
        /// </summary>
        public static ShortDateConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a UTC binary date to a local short date string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed long holding a UTC binary date; any other type makes the
            // unboxing cast throw.
            DateTime date = ((long)value).FromUTCBinary();
            // The sentinel is compared before the local-time shift, so it matches the stored UTC
            // value and shows Never.
            if (date.Day == 1)
            {
                if (date.Month == 1 && date.Year == 2000)
                    return Properties.Resources.Never;
            }
            return date.ToLocalTime().ToString(Helpers.GetShortDateFormat());
        }

        /// <summary>
        /// Converts back values.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
