/*
 * Gives the lower or upper limit of a thermocouple type's range, chosen by a boolean converter
 * parameter. The range comes from ThermocoupleInfo: the temperature range for temperature types,
 * and the millivolt range otherwise.
 */
using VelleNix;
using VelleNix.Configuration;
using MTCommon;
using LORRIRIA.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    internal sealed class TCMinMaxConverter : IValueConverter
    {
        private static readonly TCMinMaxConverter instance = new TCMinMaxConverter();

        public static TCMinMaxConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isMinMaxValueMin = false;
            // The parameter is parsed as text, so "True" selects Minimum and "False" selects
            // Maximum; any other text throws ArgumentException.
            if (!Boolean.TryParse(parameter.ToString(), out isMinMaxValueMin))
            {
                throw new ArgumentException(ExceptionsRes.ParameterMustBeABoolean, "parameter");
            }

            // The bound value must be a boxed ThermocoupleTypes, or this cast throws.
            var tcType = (ThermocoupleTypes)value;
            var tcInfo = ThermocoupleInfo.GetThermocoupleInfo(tcType);
            var range = tcType.IsTemperature() ? tcInfo.TemperatureRange : tcInfo.MillivoltRange;
            return isMinMaxValueMin ? range.Minimum : range.Maximum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
