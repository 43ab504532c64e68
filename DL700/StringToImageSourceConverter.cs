/*
 * Turns a resource name into a PNG image loaded from the application's Resources folder, so image
 * sources can be bound by name. A null, empty or whitespace value yields null, so no image is
 * shown.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace LORRIRIA
{
    public sealed class StringToImageSourceConverter : IValueConverter
    {
        private static readonly StringToImageSourceConverter instance = new StringToImageSourceConverter();

        public static StringToImageSourceConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString())) { return null; }

            // The value's text is placed into a relative path, so "Alarm" becomes
            // /Resources/Alarm.png, and ImageSourceConverter resolves that URI into an
            // ImageSource.
            var converter = new ImageSourceConverter();
            return converter.ConvertFromString(String.Format("/Resources/{0}.png", value.ToString())) as ImageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
