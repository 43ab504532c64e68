/*
 * Single-binding form of the time-delta display, in which the TimeDeltaSyncObject arrives as the
 * converter parameter instead of through a second binding. A value that is not a DateTime gives
 * null; otherwise the sync object's GetTimeSpanString result is returned.
 */
using LORRIRIA.Reports.Grid;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TimeDeltaSingleValueConverter : IValueConverter
    {
        private static readonly TimeDeltaSingleValueConverter instance = new TimeDeltaSingleValueConverter();

        public static TimeDeltaSingleValueConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime)) { return null; }

            DateTime time = (DateTime)value;
            // The parameter is not a binding, so changes to the sync object re-run this conversion
            // only when the bound value also changes.
            return (parameter as TimeDeltaSyncObject).GetTimeSpanString(time);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
