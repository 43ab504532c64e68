using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts zero time spans and zero numbers to an empty string.
    /// </summary>
    public sealed partial class ZeroToEmptyValueConverter : IValueConverter
    {
        private static readonly ZeroToEmptyValueConverter instance = new ZeroToEmptyValueConverter();

        /// <summary>
        /// Gets the singleton <see cref="ZeroToEmptyValueConverter"/> instance.
        /// </summary>
        public static ZeroToEmptyValueConverter Instance
        {
            get { return ZeroToEmptyValueConverter.instance; }
        }

        #region IValueConverter Members

        /// <summary>
        /// Converts a zero value to an empty string; other values are returned unchanged.
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="targetType">The type of the target value.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The current culture.</param>
        /// <returns>The converted value.</returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Only TimeSpan and double are checked. A zero int, float or decimal is returned
            // unchanged. The double test formats and parses in the current culture, which
            // round-trips.
            if ((value is TimeSpan && ((TimeSpan)value).TotalMilliseconds == 0) || (value is Double && Double.Parse(value.ToString()) == 0))
                return String.Empty;

            return value;
        }

        /// <summary>
        /// Converts an empty string back to the zero of the target type; other values are returned unchanged.
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // An empty string becomes the default of a value target type, for example 0 for int or
            // TimeSpan.Zero. For int? this yields null. Reference target types receive the empty
            // string itself.
            return value as string == String.Empty && targetType.IsValueType ? Activator.CreateInstance(targetType) : value;
        }

        #endregion IValueConverter Members

    }
}
