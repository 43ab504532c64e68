/*
 * Displays a thermocouple type by its enum name and returns the fixed text "None" for the None
 * member. The conversion is one-way.
 */
using VelleNix.Configuration;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TCTypeToStringConverter : IValueConverter
    {
        private static readonly TCTypeToStringConverter instance = new TCTypeToStringConverter();

        public static TCTypeToStringConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed ThermocoupleTypes, or this cast throws.
            var tcType = (ThermocoupleTypes)value;
            return tcType == ThermocoupleTypes.None ? "None" : tcType.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
