using System;

namespace MTCommon.Extensions
{
    public static class MathExtensions
    {
        /// <summary>Rounds to the given number of decimals, halves away from zero.</summary>
        public static double Round(this double value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Drops the binary tail a rounded double keeps (0.30000000000000004 -> 0.3) by passing it through decimal,
        /// so it displays as rounded. NaN and infinities stay as they are.
        /// </summary>
        public static double ForceRounding(this double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return value;
            return (double)(decimal)value;
        }

        /// <summary>The number of decimals a value with this resolution shows (0.01 -> 2, 0.5 -> 1, 5 -> 0).</summary>
        public static int GetPrecision(this double resolution)
        {
            if (double.IsNaN(resolution) || double.IsInfinity(resolution) || resolution == 0)
                return 0;
            decimal d = Math.Abs((decimal)resolution);
            int digits = 0;
            while (d != decimal.Truncate(d) && digits < 15)
            {
                d *= 10;
                digits++;
            }
            return digits;
        }
    }
}
