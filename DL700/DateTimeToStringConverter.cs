using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>A time as text, in the format given as parameter or the program's date and time format.</summary>
    public sealed class DateTimeToStringConverter : IValueConverter
    {
        private static readonly DateTimeToStringConverter instance = new DateTimeToStringConverter();

        public static DateTimeToStringConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime)) { return null; }
            return ((DateTime)value).ToString(parameter as string ?? Helpers.GetDateTimeFormat(), culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime time;
            return DateTime.TryParse(value as string, culture, DateTimeStyles.None, out time) ? (object)time : null;
        }
    }
}
