using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// This class converts a byte into a char for display purposes.
    /// </summary>
    public class ByteToCharConverter : IValueConverter
    {
        private static ByteToCharConverter _instance = new ByteToCharConverter();

        public static ByteToCharConverter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Converts a byte into a char for display purposes.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs exactly a boxed byte, so an int throws. Each byte maps to the char
            // with the same code, e.g. 65 gives "A".
            return String.Format("{0}", (char)(byte)value);
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
