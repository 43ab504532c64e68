using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix.Channels;
using VelleNix.Configuration;
using VelleNix.Units;
using MTCommon.Extensions;
using System.Linq;


namespace LORRIRIA
{
    /// <summary>
    /// Converts to a display value based on UnitRangeItems from the database, a bool that indicates OutputIsEU, and the channel.
    /// </summary>
    public class BoardWUnitRangeConverter : System.Windows.Data.IMultiValueConverter
    {
        // Converts upper, lower, and range values to the display string.
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double databaseValue;
            bool isEngineeringUnit = false;

            // Any other input shape yields null rather than throwing, so the binding shows nothing
            // while its sources are unset.
            if (!(values[0] is double) || !(values[1] is Channel))
                return null;

            // Pass the value, the item, the channel type, the channel resolution and the channel unit into the custom parse method.
            Channel channel = ((Channel)values[1]);
            databaseValue = (double)values[0];

            if (values.Length >= 3)
            {
                if (values[2] != null && values[2] is EngineeringUnitStatus)
                {
                    isEngineeringUnit = ((EngineeringUnitStatus)values[2]).Enabled;
                }
            }

            Unit sourceUnit = channel.SensorUnit;
            Unit destinationUnit = UnitConverter.GetPreferenceUnit(channel, true, isEngineeringUnit);

            // Thermocouple values convert unrounded; other channels round to channel resolution
            // first.
            if (channel.HasThermocouple)
            {
                databaseValue = sourceUnit.Convert(databaseValue, destinationUnit);
            }
            else
            {
                databaseValue = channel.Round(databaseValue);
                databaseValue = sourceUnit.Convert(databaseValue, destinationUnit);
            }

            return Math.Round(databaseValue, destinationUnit.RoundDigits).ForceRounding();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way converter only.
            throw new System.NotSupportedException();
        }
    }
}
