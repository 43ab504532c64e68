/*
 * One-way WPF converter, shared through Instance, that gives true when a value's text has at least
 * one non-whitespace character.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class NonEmptyStringToBoolConverter: IValueConverter
    {
        private static readonly NonEmptyStringToBoolConverter instance = new NonEmptyStringToBoolConverter();
        public static NonEmptyStringToBoolConverter Instance
        {
            get { return NonEmptyStringToBoolConverter.instance; }
        }

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Null, empty and whitespace-only text give false; non-strings go through ToString, so
            // the number 0 becomes "0" and gives true.
            return value != null && !String.IsNullOrWhiteSpace( value.ToString() );
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException();
        }
    }
}
