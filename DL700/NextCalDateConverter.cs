/*
 * One-way WPF converter, shared through Instance, that turns a calibration date into the date one
 * year later.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace LORRIRIA
{
    internal sealed class NextCalDateConverter: System.Windows.Data.IValueConverter
    {
        private static readonly NextCalDateConverter cau = new NextCalDateConverter();
        public static NextCalDateConverter Instance
        {
            get
            {
                return NextCalDateConverter.cau;
            }
        }
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // The value must be a boxed DateTime. AddYears keeps the day and the time of day,
            // except that 29 February moves to 28 February.
            return ( (DateTime)value ).AddYears( 1 );
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException();
        }
    }
}
