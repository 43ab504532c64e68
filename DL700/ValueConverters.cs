/*
 * A multi-value converter that decides whether a control is enabled, shared through the Instance
 * singleton. It returns false when there are fewer than two values or either is unset.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;
using Microsoft.Win32;
using MTCommon;
using LORRIRIA.Properties;
using MTCommon.Extensions;

namespace LORRIRIA
{
    public sealed class SelectedPrefUnitToEnabledConverter : IMultiValueConverter
    {
        private static readonly SelectedPrefUnitToEnabledConverter instance = new SelectedPrefUnitToEnabledConverter();

        public static SelectedPrefUnitToEnabledConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2)
            {
                return false;
            }

            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return false;
            }

            var selectedTestSpec = System.Convert.ToInt32(values[0]);

            // For example, values {0, 2} give true, {3, 1} give true and {0, 1} give false.
            return System.Convert.ToInt32(values[1]) == 2 || selectedTestSpec > 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only: this throws on any conversion back.
            throw new NotImplementedException();
        }
    }
}
