namespace VelleNix
{
    using System;

    /// <summary>The smallest and largest value of a range (a sensor's range, a thermocouple's range).</summary>
    [Serializable]
    public class ValueRange
    {
        public ValueRange(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Minimum { get; }

        public double Maximum { get; }
    }
}
