/*
 * Value converter that reports whether a bound value is null, exposed through one shared instance
 * so bindings need not create their own.
 */
using System;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class IsNullConverter : IValueConverter
    {
        private static readonly IsNullConverter instance = new IsNullConverter();

        public static IsNullConverter Instance { get { return instance; } }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns a boxed bool: true only for a null reference, false for any other value.
            return value == null;
        }

        /// <summary>
        /// One-way only; converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
