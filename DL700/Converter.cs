namespace LORRIRIA
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using VelleNix.Units;

    /// <summary>
    /// Celsius to Fahrenheit converter.
    /// </summary>
    internal sealed partial class CtoFConverter : IValueConverter
    {
        /// <summary>
        /// Instance of the Celsius to Fahrenheit converter
        /// </summary>
        private static readonly CtoFConverter instance = new CtoFConverter();

        /// <summary>
        /// Gets the Celsius to Fahrenheit converter.
        /// </summary>
        public static CtoFConverter Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Convert celsius to fahrenheit.
        /// </summary>
        /// <param name="value">Celsius value.</param>
        /// <param name="targetType">target type.</param>
        /// <param name="parameter">Conversion parameter.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>Converted fahrenheit value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double. Any other boxed type throws InvalidCastException,
            // and null throws. Parameter and culture are ignored. For example, 100 gives 212.
            return TemperatureC.Instance.Convert((double)value, TemperatureF.Instance);
        }

        /// <summary>Convert fahrenheit back to celsius.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The same rules apply in reverse; for example, 212 gives 100.
            return TemperatureF.Instance.Convert((double)value, TemperatureC.Instance);
        }
    }
}
