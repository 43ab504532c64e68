namespace VelleNix
{
    using System;

    /// <summary>Times as the reports' graphs plot them.</summary>
    public static class DateTimeExtensions
    {
        /// <summary>The local time of a graph's horizontal value (UTC ticks). A double holds a time of today only to 128 ticks, so of
        /// the tick counts it stands for the roundest is taken (a whole second, a tenth, ... a microsecond), else its own.</summary>
        public static DateTime MicrosoftOADateToDateTime(double value)
        {
            long ticks = (long)Math.Round(value);
            for (long unit = TimeSpan.TicksPerSecond; unit >= 10; unit /= 10)
            {
                long round = (long)Math.Round(value / unit) * unit;
                if ((double)round == value)
                {
                    ticks = round;
                    break;
                }
            }
            return new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
        }
    }
}
