using System;

namespace LORRIRIA.Reports
{
    /// <summary>The smallest and largest value of a view.</summary>
    [Serializable]
    public struct Range
    {
        public Range(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Minimum { get; }

        public double Maximum { get; }

        /// <summary>
        /// Can be negative if Maximum is below Minimum. For example, 2 to 10 gives 8.
        /// </summary>
        public double ValRange => Maximum - Minimum;
    }
}
