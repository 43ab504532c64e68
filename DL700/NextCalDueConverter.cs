/*
 * One-way WPF converter, shared through Instance, that yields true once the date one year after
 * the given one has been reached.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace LORRIRIA
{
    internal sealed class NextCalDueConverter: System.Windows.Data.IValueConverter
    {
        private static readonly NextCalDueConverter cav = new NextCalDueConverter();
        public static NextCalDueConverter Instance
        {
            get
            {
                return NextCalDueConverter.cav;
            }
        }
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            //  Current Next Cal Date;
            var nextCalDate = ( (DateTime)value ).AddYears( 1 );
            // DateTime.Today has a zero time of day. A value stamped 10:00 exactly one year ago
            // gives a next date of today at 10:00, which is later than today's midnight, so the
            // result stays false until tomorrow.
            return ( nextCalDate <= DateTime.Today );
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException();
        }
    }
}
