/*
 * Turns a reading's AlarmTypes value into display text for binding and parses such text back, with
 * one shared converter in Instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LORRIRIA.Reports.Alarms;

namespace LORRIRIA
{
    /// <summary>The alarms of a reading as text ("High", "Low", both, or nothing).</summary>
    public sealed class AlarmTypesToStringConverter : IValueConverter
    {
        private static readonly AlarmTypesToStringConverter instance = new AlarmTypesToStringConverter();

        public static AlarmTypesToStringConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an AlarmTypes, including null, and None both give an empty
            // string, so a reading without alarms shows nothing.
            if (!(value is AlarmTypes) || (AlarmTypes)value == AlarmTypes.None) { return string.Empty; }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AlarmTypes alarms;
            // Text that does not parse, including null or empty, falls back to None instead of
            // failing the binding.
            return Enum.TryParse(value as string, out alarms) ? alarms : AlarmTypes.None;
        }
    }
}
