/*
 * WPF multi-value converter that yields the numeric step size to use for a channel shown in its
 * preferred unit. It reads its inputs the same way as the label converter and falls back to 0.001
 * when the inputs or the preference unit are missing. It is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix.Channels;
using VelleNix;
using System.Linq;
using VelleNix.Units;
using VelleNix.Configuration;

namespace LORRIRIA
{
    public sealed partial class UnitToPrefUnitResolutionConverter : IMultiValueConverter
    {
        private static readonly UnitToPrefUnitResolutionConverter instance = new UnitToPrefUnitResolutionConverter();
        public static UnitToPrefUnitResolutionConverter Instance
        {
            get { return UnitToPrefUnitResolutionConverter.instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null channel yields an empty string here, unlike the other failure paths, which
            // return the numeric default.
            if (values[0] == null)
            {
                return string.Empty;
            }
            Channel channel = values[0] as Channel;
            bool prefEnabled = false;
            bool specialPref = false;
            double res = .001;

            if (values.Length >= 2)
            {
                if (values[1] != null && values[1] is EngineeringUnitStatus)
                {
                    specialPref = (values[1] as EngineeringUnitStatus).Enabled;
                }
            }

            if (channel == null || parameter == null || !Boolean.TryParse(parameter.ToString(), out prefEnabled))
            {
                return res;
            }

            var unit = UnitConverter.GetPreferenceUnit(channel, prefEnabled, specialPref);

            if (unit == null)
            { return res; }


            // When the display unit cannot convert to the preference unit, the step comes from
            // that unit's rounding digits, e.g. RoundDigits 2 gives 10^-2 = 0.01; otherwise the
            // channel resolution is scaled by the relative gain, e.g. 0.1 × 1.8 = 0.18.
            if (!channel.DisplayUnit.ConversionTypes.Contains(unit.Type))
            {
                res = Math.Pow(10, -unit.RoundDigits);
            }
            else
            {
                res = (channel.Resolution * channel.DisplayUnit.GetRelativeGain(unit));
            }

            return res;
        }
    
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
