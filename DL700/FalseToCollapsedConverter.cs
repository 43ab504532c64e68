using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>Shows an element for true and collapses it for false (or no value).</summary>
    public sealed class FalseToCollapsedConverter : IValueConverter
    {
        public static FalseToCollapsedConverter Instance { get; } = new FalseToCollapsedConverter();

        /// <summary>
        /// Null, non-bool values and false all give Collapsed. Only a boxed true gives Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
