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
    }
}
