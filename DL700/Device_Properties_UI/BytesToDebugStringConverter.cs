/*
 * Holds two binding value converters, each exposed through an eagerly created static Instance. The
 * first turns a byte array into text with the ToDebugString16W extension and is one-way. The
 * second maps colours between System.Drawing and WPF in both directions, copying the alpha, red,
 * green and blue channels.
 */
using System;
using System.Collections.Generic;
using MTCommon.Extensions;
using System.Windows.Data;

namespace LORRIRIA.Device_Properties_UI
{
    public class BytesToDebugStringConverter : IValueConverter
    {
        static readonly BytesToDebugStringConverter _instance = new BytesToDebugStringConverter();
        public static BytesToDebugStringConverter Instance
        {
            get
            {
                return _instance;
            }
        }

        public object Convert(object value, Type targetType
        , object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast to IEnumerable<byte> selects the extension overload. Any value that is not
            // a byte[] reaches it as null.
            return ((IEnumerable<byte>)(value as byte[])).ToDebugString16W();
        }

        public object ConvertBack(object value, Type targetType
            , object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
namespace LORRIRIA
{
    /// <summary>
    /// Both directions copy the four 8-bit channels unchanged, so a colour survives a round trip
    /// exactly.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(System.Drawing.Color), typeof(System.Windows.Media.Color))]
    public sealed class DColorToMColorConverter
       : System.Windows.Data.IValueConverter
    {
        private static readonly DColorToMColorConverter instance
           = new DColorToMColorConverter();
        public static DColorToMColorConverter Instance { get { return instance; } }

        //Convert
        public object Convert(object value, Type targetType, object parameter,
           System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws when the bound value is not a System.Drawing.Color.
            var color = (System.Drawing.Color)value;
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        //Convert back
        public object ConvertBack(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            var mediaColor = (System.Windows.Media.Color)value;
            return System.Drawing.Color.FromArgb(mediaColor.A, mediaColor.R, mediaColor.G, mediaColor.B);
        }
    }
}
