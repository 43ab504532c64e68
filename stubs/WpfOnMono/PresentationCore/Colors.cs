// Stand-in for WPF's colours and solid brushes under Mono (test runs only): the program keeps them in its units,
// settings and reports, so they hold their real values; the named colours come from System.Drawing's table.
using System.Globalization;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
        public static Color FromRgb(byte r, byte g, byte b) { return FromArgb(255, r, g, b); }
        internal static Color Named(string name) { var c = System.Drawing.Color.FromName(name); return FromArgb(c.A, c.R, c.G, c.B); }

        public static bool Equals(Color color1, Color color2) { return color1 == color2; }
        public bool Equals(Color color) { return this == color; }
        public override bool Equals(object o) { return o is Color c && this == c; }
        public override int GetHashCode() { return (A << 24) | (R << 16) | (G << 8) | B; }
        public static bool operator ==(Color color1, Color color2) { return color1.GetHashCode() == color2.GetHashCode(); }
        public static bool operator !=(Color color1, Color color2) { return !(color1 == color2); }
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public sealed class ColorConverter
    {
        public static object ConvertFromString(string value)
        {
            // Unknown names give all-zero ARGB from System.Drawing, where WPF's converter throws a
            // FormatException.
            if (!value.StartsWith("#")) return Color.Named(value);
            var argb = uint.Parse(value.Substring(1), NumberStyles.HexNumber);
            // Lengths other than seven are read as AARRGGBB, so "#F00" gives #00000F00, not the
            // opaque red WPF expands it to.
            return Color.FromArgb(value.Length == 7 ? (byte)255 : (byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public new SolidColorBrush Clone() { return new SolidColorBrush(Color) { Opacity = Opacity }; }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.Named("Black"); } }
        public static Color Gray { get { return Color.Named("Gray"); } }
        public static Color Transparent { get { return Color.Named("Transparent"); } }
        public static Color White { get { return Color.Named("White"); } }
    }

    public static class Brushes
    {
        /// <summary>
        /// Each read gives a new brush, where WPF returns one shared frozen brush.
        /// </summary>
        public static SolidColorBrush Black { get { return new SolidColorBrush(Colors.Black); } }
        public static SolidColorBrush Blue { get { return new SolidColorBrush(Color.Named("Blue")); } }
        public static SolidColorBrush Gray { get { return new SolidColorBrush(Colors.Gray); } }
        public static SolidColorBrush Red { get { return new SolidColorBrush(Color.Named("Red")); } }
        public static SolidColorBrush Transparent { get { return new SolidColorBrush(Colors.Transparent); } }
        public static SolidColorBrush White { get { return new SolidColorBrush(Colors.White); } }
    }
}
