/*
 * Value converter that answers whether a bound object is a
 * MiWiBoardWWirelessStatusConfigParameter, letting bindings show or hide UI for that kind of
 * parameter.
 */
using System;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class IsBoardWStatusConverter : IValueConverter
    {
        /// <summary>
        /// A single shared instance serves every binding, since the converter holds no state.
        /// </summary>
        private static readonly IsBoardWStatusConverter instance = new IsBoardWStatusConverter();
        #region Properties

        public static IsBoardWStatusConverter Instance
        {
            get { return instance; }
        }

        #endregion

        #region Interface IValueConverter Implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The is test returns false for null as well as for any other type, so the result is
            // never null.
            return value is VelleNix.Configuration.MiWiBoardWWirelessStatusConfigParameter;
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
