using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>Converts an integer to a <see cref="DataGridLength"/> on Convert and returns the length's value on ConvertBack.</summary>
    [ValueConversion(typeof(DataGridLength), typeof(Int32))]
    public sealed class IntToDataGridLengthConverter : IValueConverter
    {
        /// <summary>
        /// The converter keeps no state, so one shared instance serves every binding.
        /// </summary>
        private static readonly IntToDataGridLengthConverter instance = 
            new IntToDataGridLengthConverter();
        /// <summary>Gets the singleton instance of this class.</summary>
        public static IntToDataGridLengthConverter Instance { get { return instance; } }
        /// <summary>Converts source value to the target type.</summary>
        /// 
        /// <returns>The converted value.</returns>
        /// <param name="value">The data to convert.</param>
        /// <param name="targetType">The type of data the method must return in order to enable binding to work.</param>
        /// <param name="parameter">The converter parameter, ignored in this method.</param>
        /// <param name="culture">The current culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; any other type, or null, throws InvalidCastException.
            // The result is a pixel length, so 120 gives a 120-pixel width.
            return new DataGridLength((double)(int)value);
        }
        /// <summary>Converts target value back to the source type.</summary>
        /// 
        /// <returns>The value converted back to the source.</returns>
        /// <param name="value">The data associated with the <see cref="T:System.Windows.Data.Binding" /> target.</param>
        /// <param name="targetType">The type of the source object.</param>
        /// <param name="parameter">The parameter to use for conversion if required.</param>
        /// <param name="culture">The culture info to use for conversion, or null to use the current culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unit type is dropped and the fraction is truncated. A 120.7-pixel width returns
            // 120, and a 2* star width returns 2.
            return (int)((DataGridLength)value).Value;
        }
    }
}
