/*
 * Shows a time relative to a shared reference by passing it to the TimeDeltaSyncObject supplied as
 * the second multi-binding value. A first value that is not a DateTime gives null; otherwise
 * GetTimeSpanString produces the text.
 */
using LORRIRIA.Reports.Grid;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TimeDeltaConverter : IMultiValueConverter
    {
        private static readonly TimeDeltaConverter instance = new TimeDeltaConverter();

        public static TimeDeltaConverter Instance { get { return instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values[0] is DateTime)) { return null; }

            DateTime time = (DateTime)values[0];
            // The second binding is expected to supply the TimeDeltaSyncObject.
            return (values[1] as TimeDeltaSyncObject).GetTimeSpanString(time);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
