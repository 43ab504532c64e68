using System;
using System.Windows.Data;
using System.Windows.Media;

namespace LORRIRIA
{
    /// <summary>
    /// Simple converter that converts a SolidColorBrush to or from a Color
    /// </summary>
    [ValueConversion(typeof(System.Windows.Media.Color), typeof(System.Windows.Media.SolidColorBrush))]
    public sealed class BrushColorConverter : IValueConverter
    {
        private static readonly BrushColorConverter instance = new BrushColorConverter();

        public static BrushColorConverter Instance { get { return BrushColorConverter.instance; } }

        /// <summary>
        /// Converts a Color to a SolidColorBrush
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A new brush is created on every call, and the value must be a boxed Color or the
            // cast throws.
            return new SolidColorBrush((Color)value);
        }

        /// <summary>
        /// Converts a SolidColorBrush back to its underlying Color
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the brush's Color comes back, so any Opacity set on the brush is lost.
            return ((SolidColorBrush)value).Color;
        }
    }
}
