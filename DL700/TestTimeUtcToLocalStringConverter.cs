/*
 * Shows a UTC test time as local time, in the date-time format returned by
 * Helpers.GetDateTimeFormat. Values that are not DateTime give null, and the default DateTime
 * shows the localized Never text.
 */
using LORRIRIA.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TestTimeUtcToLocalStringConverter : IValueConverter
    {
        private static readonly TestTimeUtcToLocalStringConverter instance = new TestTimeUtcToLocalStringConverter();

        public static TestTimeUtcToLocalStringConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime)) { return null; }

            var timeUtc = (DateTime)value;
            // The default value, DateTime.MinValue, means no time and is shown as Resources.Never
            // without conversion.
            if (timeUtc == default(DateTime)) { return Resources.Never; }

            // ToLocalTime treats a DateTime of Unspecified kind as UTC, so such times are still
            // shifted to local time.
            return timeUtc.ToLocalTime().ToString(Helpers.GetDateTimeFormat());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
