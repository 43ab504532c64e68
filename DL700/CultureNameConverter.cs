/*
 * Turns a CultureInfo into its language's native name in title case, for one-way WPF bindings
 * through a shared static instance.
 */
namespace LORRIRIA
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Returns a language's native name given its specific culture.
    /// </summary>
    public sealed partial class CultureNameConverter : IValueConverter
    {
        private static readonly CultureNameConverter instance = new CultureNameConverter();
        public static CultureNameConverter Instance
        {
            get
            {
                return instance;
            }
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a CultureInfo, including null, yields null rather than
            // throwing.
            CultureInfo result = value as CultureInfo;

            if (result != null)
            {
                // Title casing follows the given culture's own text rules, not the binding's
                // culture argument.
                return result.TextInfo.ToTitleCase(result.NativeName);
            }

            return null;
        }
    
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
