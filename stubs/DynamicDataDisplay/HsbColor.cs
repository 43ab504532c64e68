// Stand-in for DynamicDataDisplay (outside library, not served): its HSB colour, as the debug messages window
// colours each sender (hue 0-360, saturation and brightness 0-1).
using System;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay
{
    public struct HsbColor
    {
        public HsbColor(double hue, double saturation, double brightness)
        {
            Hue = hue; Saturation = saturation; Brightness = brightness;
        }

        public double Hue { get; set; }
        public double Saturation { get; set; }
        public double Brightness { get; set; }

        public Color ToArgbColor()
        {
            double h = ((Hue % 360) + 360) % 360 / 60, c = Brightness * Saturation, x = c * (1 - Math.Abs(h % 2 - 1)), m = Brightness - c;
            double r = 0, g = 0, b = 0;
            switch ((int)h)
            {
                case 0: r = c; g = x; break;
                case 1: r = x; g = c; break;
                case 2: g = c; b = x; break;
                case 3: g = x; b = c; break;
                case 4: r = x; b = c; break;
                default: r = c; b = x; break;
            }
            return Color.FromRgb((byte)Math.Round((r + m) * 255), (byte)Math.Round((g + m) * 255), (byte)Math.Round((b + m) * 255));
        }
    }
}
