using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace LORRIRIA
{
    /// <summary>
    /// IValueConverter class to return a copy of a brush with the given opacity.
    /// </summary>
    public sealed class BrushToOpaqueBrushConverter : IValueConverter
    {
        private static readonly BrushToOpaqueBrushConverter instance = new BrushToOpaqueBrushConverter();

        public static BrushToOpaqueBrushConverter Instance { get { return BrushToOpaqueBrushConverter.instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = value as SolidColorBrush;
            // A null parameter converts to 0, which the check below turns into full opacity.
            double opacity = System.Convert.ToDouble(parameter);

            // Checks if the value set is not null. 
            // By default it will set it to 1 indicating full opacity.
            if (opacity == 0)
                opacity = 1;

            // The brush is cloned so the source brush's opacity stays unchanged.
            SolidColorBrush objBrush = brush.Clone();
            objBrush.Opacity = opacity;

            return objBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
