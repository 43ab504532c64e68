/*
 * Packs a colour into one int with red in the top byte and alpha in the lowest, and unpacks it.
 * For example, opaque red becomes 0xFF0000FF.
 */
using System.Windows.Media;

namespace LORRIRIA
{
    /// <summary>Colours saved in reports as one 32-bit RGBA number.</summary>
    public static class ColorHelper
    {
        public static int ToRgba32(Color color)
        {
            return (color.R << 24) | (color.G << 16) | (color.B << 8) | color.A;
        }

        public static Color FromRgba32(int rgba)
        {
            return Color.FromArgb((byte)rgba, (byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8));
        }
    }
}
