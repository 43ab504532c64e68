namespace VelleNix
{
    using System;

    /// <summary>Times as the reports' graphs plot them.</summary>
    public static class DateTimeExtensions
    {
        /// <summary>The local time of a graph's horizontal value (UTC ticks).</summary>
        public static DateTime MicrosoftOADateToDateTime(double value) => new DateTime((long)value, DateTimeKind.Utc).ToLocalTime();
    }
}
