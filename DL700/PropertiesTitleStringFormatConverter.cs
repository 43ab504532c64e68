/*
 * Turns two bound values into a localized title: the first value's text is inserted into one of
 * two resource format strings, and the second value, a boolean, picks which one. A single shared
 * instance is exposed for bindings to reference, and only the forward direction is supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    internal sealed partial class PropertiesTitleStringFormatConverter : IMultiValueConverter
    {
        private static readonly PropertiesTitleStringFormatConverter instance = new PropertiesTitleStringFormatConverter();
        public static PropertiesTitleStringFormatConverter Instance
        {
            get
            {
                return instance;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If fewer than two values arrive or the second is not a bool, an empty title is
            // returned. For example, values {"Report", "yes"} yield "".
            if (values.Length < 2 || (values[1].GetType() != typeof(bool)))
            {
                return string.Empty;
            }

            bool boolIsMultiple = (bool)values[1];

            // The first value's ToString result fills the format placeholder in whichever resource
            // string is chosen.
            var x = values[0].ToString();
            if (boolIsMultiple)
            {
                return string.Format(Resources.PropertiesTitleFormatMultiple, (x));
            }
            else
            {
                return string.Format(Resources.PropertiesTitleFormatSingle, (x));
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
