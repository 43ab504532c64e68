using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts bool? value into "Yes" or "No".
    /// If input value is null, returns "No".
    /// </summary>
    internal sealed class BoolToYesNoConverter : IValueConverter
    {
        /// <summary>
        /// One shared instance lets bindings reuse the converter without creating one per use.
        /// </summary>
        private static readonly BoolToYesNoConverter _instance = new BoolToYesNoConverter();

        /// <summary>
        /// Gets an instance of this class.
        /// </summary>
        public static BoolToYesNoConverter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Converts bool? value into "Yes" or "No".
        /// If input value is null, returns "No".
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true yields Yes; null and false both yield No. A non-bool value throws
            // on the cast. Both strings come from resources, so the text follows the localized
            // resource set.
            return ((bool?)value == true) ? Properties.Resources.Yes : Properties.Resources.No;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
