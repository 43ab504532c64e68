/*
 * Shows an element only when its bound value has visible text: null, empty or whitespace-only text
 * collapses it, and anything else makes it visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class StringToVisibilityConverter : IValueConverter
    {
        private static readonly StringToVisibilityConverter instance = new StringToVisibilityConverter();

        public static StringToVisibilityConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed rather than Hidden, so a blank value also frees the element's layout
            // space.
            return value == null || String.IsNullOrWhiteSpace(value.ToString()) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
