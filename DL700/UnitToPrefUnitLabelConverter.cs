/*
 * WPF multi-value converter that turns a channel into the label of its preferred unit. The first
 * bound value is the channel; an optional second value of type EngineeringUnitStatus contributes
 * its Enabled flag. The converter parameter must parse as a boolean, and any missing or unparsable
 * input yields an empty string. Conversion is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix.Channels;
using System.Windows;
using VelleNix;
using VelleNix.Configuration;

namespace LORRIRIA
{
    public sealed partial class UnitToPrefUnitLabelConverter : IMultiValueConverter
    {
        /// <summary>
        /// One shared stateless instance, usable from XAML through the static Instance property.
        /// </summary>
        private static readonly UnitToPrefUnitLabelConverter instance = new UnitToPrefUnitLabelConverter();
        public static UnitToPrefUnitLabelConverter Instance
        {
            get { return UnitToPrefUnitLabelConverter.instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == null)
            {
                return string.Empty;
            }
            Channel channel = values[0] as Channel;
            bool prefEnabled = false;
            bool specialPref = false;
            
            if (values.Length >= 2)
            {
                if (values[1] != null && values[1] is EngineeringUnitStatus)
                {
                    specialPref = (values[1] as EngineeringUnitStatus).Enabled;
                }
            }

            // The parameter is read through ToString, so both a bool and strings such as "True" or
            // "false" are accepted.
            if (channel == null || parameter == null || !Boolean.TryParse(parameter.ToString(), out prefEnabled))
            {
                return string.Empty;
            }

            var unit = UnitConverter.GetPreferenceUnit(channel, prefEnabled, specialPref);

            if (unit == null) { return string.Empty; }
            
            return unit.Label;
        }
    
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
