namespace VelleNix
{
    using System;

    /// <summary>Times as the reports' graphs plot them.</summary>
    public static class DateTimeExtensions
    {
        /// <summary>The local time of a graph's horizontal value (UTC ticks), to the millisecond (a double holds a time to 128 ticks).</summary>
        public static DateTime MicrosoftOADateToDateTime(double value) => new DateTime((long)Math.Round(value / TimeSpan.TicksPerMillisecond) * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc).ToLocalTime();
    }
}
