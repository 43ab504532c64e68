/*
 * Shows accent elements only when the bound theme is one of the two Office 2010 themes in
 * themesWithAccents, matched by ThemeName text. Any other theme, or null, collapses them.
 */
using ActiproSoftware.Windows.Themes;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class ThemeToAccentVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The names are stored as strings so a bound value of any type can be compared by its
        /// ToString text. The comparison is case-sensitive.
        /// </summary>
        private static readonly string[] themesWithAccents = new string[] { ThemeName.Office2010Silver.ToString(), ThemeName.Office2010Black.ToString() };
        private static readonly ThemeToAccentVisibilityConverter instance = new ThemeToAccentVisibilityConverter();

        public static ThemeToAccentVisibilityConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || themesWithAccents.Contains(value.ToString()) == false) { return Visibility.Collapsed; }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
