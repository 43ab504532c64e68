/*
 * WPF converter that turns a wrap count into a label in parentheses, shared through one static
 * instance. It does not convert back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    internal sealed partial class WrapCountToStringConverter : IValueConverter
    {
        private static readonly WrapCountToStringConverter instance = new WrapCountToStringConverter();

        /// <summary>
        /// Gets the singleton <see cref="WrapCountToStringConverter"/> instance.
        /// </summary>
        public static WrapCountToStringConverter Instance
        {
            get { return WrapCountToStringConverter.instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null converts to 0, which gives an empty string.
            var intCount = System.Convert.ToInt32(value);
            if (intCount == 0) return String.Empty;

            // For example, 1 gives the single-wrap resource in parentheses, while 3 fills the
            // multi-wrap format with 3 and then adds parentheses.
            return String.Format("({0})", (intCount == 1 ? Properties.Resources.WrapSingle : string.Format(Properties.Resources.WrapsMultiFormat, intCount)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

}
