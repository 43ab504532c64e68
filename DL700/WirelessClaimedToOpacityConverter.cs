/*
 * Maps a bool to an opacity for one-way WPF bindings: true gives full opacity 1 and false dims to
 * 0.4. A single shared instance is exposed through Instance.
 */
namespace LORRIRIA
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public sealed class WirelessClaimedToOpacityConverter : IValueConverter
    {
        private static readonly WirelessClaimedToOpacityConverter instance = new WirelessClaimedToOpacityConverter();

        public static WirelessClaimedToOpacityConverter Instance
        {
            get
            {
                return instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double opacity = 1;

            // The value is unboxed directly, so a null or non-bool value throws instead of falling
            // back to 1.
            if (!(bool)value)
            {
                opacity = 0.4;
            }

            return opacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
