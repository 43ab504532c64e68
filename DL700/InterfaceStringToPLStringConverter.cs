using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter used to take an interface string and convert it to
    /// the PL interface string.
    /// </summary>
    public sealed partial class InterfaceStringToPLStringConverter : IValueConverter
    {
        /// <summary>
        /// The converter keeps no state, so a single shared instance is enough.
        /// </summary>
        private static readonly InterfaceStringToPLStringConverter instance = new InterfaceStringToPLStringConverter();

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>The instance.</value>
        public static InterfaceStringToPLStringConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here. Any other value is looked up by its ToString() text.
            return PrivateLabel.PrivateLabel.LabelingInformation.GetInterfaceLabel(value.ToString());
        }
    
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This converter is one-way only, and two-way bindings fail on write-back.
            throw new NotSupportedException();
        }
    }
}
