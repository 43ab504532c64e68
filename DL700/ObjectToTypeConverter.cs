using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace LORRIRIA
{
    /// <summary>
    /// Converts an object in a binding to its type only
    /// </summary>
    public sealed class ObjectToTypeConverter : IValueConverter
    {
        /// <summary>
        /// The converter holds no state, so this one shared instance can serve every binding, for
        /// example through x:Static in XAML.
        /// </summary>
        private static readonly ObjectToTypeConverter instance = new ObjectToTypeConverter();

        /// <summary>
        /// Gets the singleton instance of this converter
        /// </summary>
        public static ObjectToTypeConverter Instance
        {
            get
            {
                return instance;
            }
        }
        
        #region IValueConverter Members

        /// <summary>
        /// Converts from the specified object in the binding to its own type
        /// </summary>
        /// <param name="value">The object in the binding</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">The parameter</param>
        /// <param name="culture">The culture</param>
        /// <returns>The object's inner type or null</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives null instead of calling GetType on it.
            if (value == null)
                return null;

            // This is the runtime type, so a derived object yields its derived type rather than
            // the declared type of the bound property.
            return value.GetType();
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value">The object in the binding</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">The parameter</param>
        /// <param name="culture">The culture</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is one-way only; a two-way binding throws here when the target pushes
            // a value back.
            throw new NotSupportedException();
        }

        #endregion
    }
}
